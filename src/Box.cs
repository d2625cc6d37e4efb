/*
 * Tracks a breakable box's damage in destructionLevel, which starts at 3 and only falls through
 * collisions, burn and destroyOneLevel. Each frame, Update turns that value into a sprite. At zero
 * or below it plays the breaking sound, spawns wood particles chosen by isBurned and destroys the
 * box. Update also rescales the rigidbody mass from the x scale every frame.
 */
using UnityEngine;

public class Box : IDraggable
{
    public Sprite spriteDestructionLevel1;
    public Sprite spriteDestructionLevel2;
    public Sprite spriteBurned;

    public AudioClip breakingSound;

    private bool isBurned = false;

    /// <summary>
    /// Captured in Start. Update always scales from this fixed value, so the mass never compounds
    /// across frames.
    /// </summary>
    private float initialMass;
    private const float massMultiplier = 1.8f;
    public float defaultScale = 1f;

    protected float destructionLevel = 3f;

    void Update()
    {
        // At defaultScale the mass is 1.8 times the starting mass. Example: starting mass 1 at
        // scale 0.5 gives 0.9, which is then raised to 1.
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
            // Both checks run in order, so at 1 or below the later level-1 sprite overwrites the
            // level-2 one. Burning replaces both choices.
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
                ParticleEffectsHelper.Instance.BreakingBurnedWood(gameObject.transform.position);
            }
            else
            {
                ParticleEffectsHelper.Instance.BreakingWood(gameObject.transform.position);
            }

            Destroy(gameObject, 0);
        }
    }

    void Start()
    {
        base.Start();
        initialMass = GetComponent<Rigidbody2D>().mass;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "stone" || other.gameObject.name == "box" || other.gameObject.name == "barrel")
        {
            // A stone, box or barrel hitting faster than 1 costs 2 points, so an undamaged box
            // survives one such hit and breaks on the second.
            if (other.relativeVelocity.magnitude > 1)
            {
                destructionLevel -= 2f;
            }
        }

        if (other.gameObject.tag == "wood" || other.gameObject.name == "pillar_long" || other.gameObject.name == "pillar_short")
        {
            // Wooden hits do little damage in any band. At 0.1 per hit, a fresh box needs 30
            // medium-speed hits to break.
            if (other.relativeVelocity.magnitude > 12)
            {
                destructionLevel -= 0.2f;
            }
            else if (other.relativeVelocity.magnitude > 1)
            {
                destructionLevel -= 0.1f;
            }
            else
            {
                destructionLevel -= 0.04f;
            }
        }
        
        if (other.gameObject.name == "rabbit")
        {
            float destructionMultiplier = 1f;
            float damage = 0f;

            destructionMultiplier = GameObject.Find("rabbit").GetComponent<Player>().destructionMultiplier;

            if (other.relativeVelocity.magnitude > 12)
            {
                damage = 0.3f;
            }
            else if (other.relativeVelocity.magnitude <= 12 && other.relativeVelocity.magnitude >= 8)
            {
                damage = 0.2f;
                // This band can break the box outright. From a level of 1.1, 1.1 − 0.2 = 0.9 ≤ 1,
                // so the level becomes 0 and the next line pushes it below zero.
                if (destructionLevel - damage <= 1)
                {
                    //break box
                    destructionLevel = 0f;
                }
            }
            else
            {
                damage = 0.1f;
            }

            // damage is multiplied by the rabbit's destructionMultiplier. For example, 0.3 with a
            // multiplier of 2 removes 0.6.
            destructionLevel -= damage * destructionMultiplier;           
            
        }
    }

    public void destroyOneLevel()
    {
        destructionLevel -= 1.1f;
    }

    public void burn(bool destroyObject = false)
    {
        // Overwrites any earlier damage with 0.8. With destroyObject set, the box is removed
        // immediately and Update's sound and particles are skipped.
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
