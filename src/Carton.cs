/*
 * Tracks a breakable carton's damage in destructionLevel, which starts at 3 and is lowered by
 * collisions and burn. Cartons take far larger hits than boxes or barrels. Each frame, Update
 * picks the sprite from that value and keeps the rigidbody mass in step with the x scale (at least
 * 1). At zero or below, Update plays the carton's breaking sound, spawns carton particles and
 * destroys the object.
 */
using UnityEngine;

public class Carton : IDraggable
{
    public Sprite spriteDestructionLevel1;
    public Sprite spriteDestructionLevel2;
    public Sprite spriteBurned;

    public AudioClip breakingSound;

    private bool isBurned = false;

    private float initialMass;
    private const float massMultiplier = 1.8f;
    public float defaultScale = 1f;

    protected float destructionLevel = 3f;

    void Start()
    {
        base.Start();

        // When the rabbit is present, its globalSounds cartonSound replaces any breakingSound
        // assigned in the inspector.
        if(rabbit)
        {
            breakingSound = rabbit.GetComponent<globalSounds>().cartonSound;
        }

        initialMass = GetComponent<Rigidbody2D>().mass;
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Rigidbody2D>().mass = initialMass *
            ((transform.localScale.x * massMultiplier) / defaultScale);

        if (GetComponent<Rigidbody2D>().mass < 1)
        {
            GetComponent<Rigidbody2D>().mass = 1;
        }

        if (isBurned)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = spriteBurned;
        }
        else
        {
            if (destructionLevel <= 2)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = spriteDestructionLevel2;
            }

            if (destructionLevel <= 1)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = spriteDestructionLevel1;
            }
        }

        if (destructionLevel <= 0)
        {
            AudioManager soundManager = new AudioManager();
            soundManager.Play2DClipAtPoint(breakingSound);

            if (isBurned)
            {
                ParticleEffectsHelper.Instance.BreakingBurnedCarton(gameObject.transform.position);
            }
            else
            {
                ParticleEffectsHelper.Instance.BreakingCarton(gameObject.transform.position);
            }

            Destroy(gameObject, 0);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "stone" || other.gameObject.name == "box" || other.gameObject.name == "barrel")
        {
            if (other.relativeVelocity.magnitude > 1)
            {
                // A hard hit faster than 1 leaves an undamaged carton at 0.1, which shows the
                // level-1 sprite. A second hard hit breaks it.
                destructionLevel -= 2.9f;
            }
        }

        if (other.gameObject.tag == "wood" || other.gameObject.tag == "specialStructure")
        {
            // Wood and special structures cost 1 point at any speed, so three such touches break a
            // fresh carton.
            destructionLevel -= 1f;
        }

        if (other.gameObject.name == "rabbit")
        {
            float destructionMultiplier = 1f;
            destructionMultiplier = GameObject.Find("rabbit").GetComponent<Player>().destructionMultiplier;
            // Speed is ignored. With a multiplier of 1 the level goes 3 → 1.6 → 0.2 → −1.2, so the
            // third rabbit hit breaks the carton.
            destructionLevel -= 1.4f * destructionMultiplier;

        }
    }

    public void burn(bool destroyObject = false)
    {
        // Overwrites any earlier damage with 0.8. With destroyObject set, the carton is removed
        // immediately and Update's sound and particles never run.
        destructionLevel = 0.8f;
        if (destroyObject)
        {
            Destroy(gameObject, 0);
        }
        else
        {
            isBurned = true;
        }
    }
}
