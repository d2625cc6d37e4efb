/*
 * Breakable stone block whose destructionLevel starts at 3 and drops through impacts,
 * floor-detector hits, burning and destroyOneLevel. Update recomputes mass from scale each frame
 * and picks a cracked sprite in the (1,2] and (0,1] bands, or the burned sprite. At 0 or below it
 * plays the break sound, spawns stone or burned-stone particles and destroys itself.
 */
using UnityEngine;

public class Stone : IDraggable {
	public Sprite spriteBrokenStoneDestLevel1;
	public Sprite spriteBrokenStoneDestLevel2;
	public Sprite spriteStoneBurned;
	public AudioClip breakingSound;

	private bool isBurned = false;
	private float initialMass;
	private const float massMultiplier = .85f;

	public float defaultScale = 1f;

	private float destructionLevel = 3;

	void Start() {
		base.Start();
		initialMass = GetComponent<Rigidbody2D>().mass;
	}

	void Update () {
		// Mass follows width: initialMass 2 at scale 0.5 and defaultScale 1 gives 0.85, which the
		// clamp below raises to 1.
		GetComponent<Rigidbody2D>().mass = initialMass * (transform.localScale.x*massMultiplier/defaultScale);
		if(GetComponent<Rigidbody2D>().mass < 1) {
			GetComponent<Rigidbody2D>().mass = 1;
		}
		if(isBurned) {
			gameObject.GetComponent<SpriteRenderer>().sprite = spriteStoneBurned;
		}
		else {
			if (destructionLevel <= 2 && destructionLevel > 1) {
				gameObject.GetComponent<SpriteRenderer>().sprite = spriteBrokenStoneDestLevel2;
			}
			if (destructionLevel <= 1 && destructionLevel > 0) {
				gameObject.GetComponent<SpriteRenderer>().sprite = spriteBrokenStoneDestLevel1;
			}
		}
		if (destructionLevel <= 0)
		{
			new AudioManager().Play2DClipAtPoint(breakingSound);
			if (isBurned) {
				ParticleEffectsHelper.Instance.BreakingBurnedStone(gameObject.transform.position);
			}
			else {
				ParticleEffectsHelper.Instance.BreakingStone(gameObject.transform.position);
			}
			Destroy(gameObject, 0f);
		}
	}
	
	void OnCollisionEnter2D (Collision2D other) {
		if(other.gameObject.tag == "stone") {
			if(other.relativeVelocity.magnitude >= 10) {
				// Fast stone hits scale with the other body's mass: mass 200 subtracts 0.3 + 0.2 =
				// 0.5.
				destructionLevel -= .3f+other.rigidbody.mass/1000;
			}
			else if(other.relativeVelocity.magnitude >= 3) {
				destructionLevel -= .2f;
			}
			else {
				destructionLevel -= .1f;
			}
		}
		
		if(other.gameObject.name == "rabbit") {
			float destPowerSpecial = 1f;
			float destPower = 0f;
			destPowerSpecial = GameObject.Find("rabbit").GetComponent<Player>().destructionMultiplier;
			if(other.relativeVelocity.magnitude > 12) {
				destPower = .2f;
			}
			else if(other.relativeVelocity.magnitude <= 12 && other.relativeVelocity.magnitude > 3) {
				// destPower is still 0 here, so a medium-speed hit at destructionLevel 1 or less
				// sets it straight to 0; otherwise it costs 0.05 times the multiplier.
				if(destructionLevel-destPower <= 1) destructionLevel = 0f;
				else destPower = .05f;
			}
			else {
				destPower = .025f;
			}
			destructionLevel -= destPower*destPowerSpecial;
		}
	}
	void OnCollisionStay2D (Collision2D other){
		if(other.gameObject.name == "rabbit") {
			// While touching, a block already below 1 keeps losing 0.05 per OnCollisionStay2D call
			// if the rabbit can crack walls or the stone is burned.
			if(rabbit.canCrackWalls || isBurned) {
				if(destructionLevel < 1) {
					destructionLevel -= .05f;
				}
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.name == "floorDamageDetector") {
			float destPowerSpecial = 1f;
			float destPower = 0f;
			destPowerSpecial = GameObject.Find("rabbit").GetComponent<Player>().destructionMultiplier;
			
			destPower = .2f;
			
			destructionLevel -= destPower*destPowerSpecial;
			Debug.Log("Dest"+destPower);
		}
	}
	
	public void destroyOneLevel () {
		// Subtracting 1.1 moves a fresh stone through 3, 1.9, 0.8 and -0.3, so three calls break
		// it.
		destructionLevel -= 1.1f;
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
	
	public void burnStone(bool destroyStone = false) {
		// A first burn leaves 0.99, in the last cracked band; a second burn sets 0, so the next
		// Update breaks it. destroyStone removes the object at once without marking it burned.
		destructionLevel = .99f;
		if(isBurned) destructionLevel = 0f;
		if(destroyStone) {
			Destroy(gameObject,0f);
		}

		else isBurned = true;
	}
}
