/*
 * Breakable wood block with Stone's destructionLevel model: it starts at 3, shows cracked sprites
 * in (1,2] and (0,1] and the burned sprite when isBurned. At 0 or below it plays a random breaking
 * clip, spawns wood or burned-wood particles and destroys itself. Damage comes from collisions,
 * the floorDamageDetector trigger, burnWood and destroyOneLevel.
 */
using UnityEngine;

public class Wood : IDraggable
{
    public Sprite spriteBrokenwoodDestLevel1;
    public Sprite spriteBrokenwoodDestLevel2;
    public Sprite spriteWoodBurned;
	public AudioClip[] breakingSound;
    private bool isBurned;
    private float initialMass;
	private const float massMultiplier = 1.8f;

    public float defaultScale = 1f;

    private float destructionLevel = 3;

    void Start()
    {
        base.Start();
		if(rabbit) {
			// When a rabbit reference is set, the clips come from its globalSounds component,
			// replacing the inspector array.
			breakingSound = rabbit.GetComponent<globalSounds>().woodBreakSounds;
		}
		initialMass = GetComponent<Rigidbody2D>().mass;
    }

    void Update()
    {
		// Unlike Stone there is no lower clamp: initialMass 2 at scale 0.5 gives 2 × 0.9 = 1.8.
		GetComponent<Rigidbody2D>().mass = initialMass * (transform.localScale.x*massMultiplier/defaultScale);

        if (isBurned) {
            gameObject.GetComponent<SpriteRenderer>().sprite = spriteWoodBurned;
        }
        else {
            if (destructionLevel <= 2 && destructionLevel > 1)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = spriteBrokenwoodDestLevel2;
            }
            if (destructionLevel <= 1 && destructionLevel > 0)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = spriteBrokenwoodDestLevel1;
            }
        }
        if (destructionLevel <= 0)
        {
            // Random.Range with ints excludes the upper bound, so any clip index can be chosen.
            int wrandom = Random.Range(0, breakingSound.Length);
            new AudioManager().Play2DClipAtPoint(breakingSound[wrandom]);
            if (isBurned) {
                ParticleEffectsHelper.Instance.BreakingBurnedWood(gameObject.transform.position);
            }
            else {
                ParticleEffectsHelper.Instance.BreakingWood(gameObject.transform.position);
            }
            Destroy(gameObject, 0f);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
		// velocity of the player is supposed to be around 10
		// while the impact of stone is higher than 10
		if (other.gameObject.tag == "stone")
		{
			if(other.relativeVelocity.magnitude > 1) {
				// Any stone moving faster than 1 removes 2, so two such hits break a fresh block.
				destructionLevel -= 2;
			}
		}
		if (other.gameObject.tag == "wood" || other.gameObject.tag == "specialStructure")
		{
			if (other.relativeVelocity.magnitude > 12)
			{
				destructionLevel -= .2f;
			}
			else if (other.relativeVelocity.magnitude > 1)
			{
				destructionLevel -= .1f;
			}
			else {
				destructionLevel -= .04f;
			}
		}
		
		if(other.gameObject.name == "rabbit") {
			float destPowerSpecial = 1f;
			float destPower = 0f;
			destPowerSpecial = GameObject.Find("rabbit").GetComponent<Player>().destructionMultiplier;
			if(other.relativeVelocity.magnitude > 12) {
				destPower += .3f;
			}
			else if(other.relativeVelocity.magnitude <= 12 && other.relativeVelocity.magnitude >= 8) {
				destPower = .2f;
				// Here the check already includes the 0.2: at 1.1 a medium hit gives 0.9, snaps to
				// 0, then loses 0.2 × multiplier more.
				if(destructionLevel-destPower <= 1) destructionLevel = 0f;
			}
			else {
				destPower = .1f;
			}
			destructionLevel -= destPower*destPowerSpecial;
		}
	}
	
	void stopPhysicsIfNotVisible() {
		Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
		if (pos.x > 1.1f || pos.y > 1.1f)
		{
			gameObject.GetComponent<Rigidbody2D>().Sleep();
			gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
			gameObject.GetComponent<Rigidbody2D>().fixedAngle = true;
		}
		else {
			gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
			gameObject.GetComponent<Rigidbody2D>().fixedAngle = false;
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.name == "floorDamageDetector") {
			float destPowerSpecial = 1f;
			float destPower = 0f;
			destPowerSpecial = GameObject.Find("rabbit").GetComponent<Player>().destructionMultiplier;
			
			// The floor detector removes 0.6 × multiplier, three times Stone's 0.2.
			destPower = .6f;
			
			destructionLevel -= destPower*destPowerSpecial;
			Debug.Log("Dest"+destPower);
		}
	}
	
	public void destroyOneLevel () {
		destructionLevel -= 1.1f;
	}

	public void burnWood(bool destroyWood = false) {
		// A first burn leaves 0.91, in the last cracked band; a second burn sets 0, and the next
		// Update breaks it.
		destructionLevel = .91f;
		if(isBurned) destructionLevel = 0f;
		if(destroyWood) {
			Destroy(gameObject,0f);
		}
		else isBurned = true;
	}
}
