/*
 * Tracks a breakable barrel's damage in destructionLevel, which starts at 3 and only goes down
 * through collisions, burn and destroyOneLevel. Update reads that value every frame to choose the
 * sprite. When the value reaches zero or below, Update plays the breaking sound, spawns wood
 * particles (burned or plain) and destroys the barrel. Update also recomputes the rigidbody mass
 * from the current x scale, so the mass follows any resizing.
 */
using UnityEngine;

public class Barrel : IDraggable
{
    public Sprite spriteDestructionLevel1;
    public Sprite spriteDestructionLevel2;
    public Sprite spriteBurned;
    public AudioClip breakingSound;
    private bool isBurned = false;
    /// <summary>
    /// Read once in Start. Update always multiplies this stored value, not the live mass, so the
    /// scaling never compounds from frame to frame.
    /// </summary>
    private float initialMass;
    private const float massMultiplier = 1.8f;
    public float defaultScale = 1f;

    protected float destructionLevel = 3f;

    void Start()
    {
        base.Start();
        initialMass = GetComponent<Rigidbody2D>().mass;
    }

    // Update is called once per frame
    void Update()
    {
        // Example: initialMass 2, x scale 1 and defaultScale 1 give 2 × 1.8 = 3.6. A scale of 0.1
        // gives 0.36, which the next check raises to the floor of 1.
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
            // Both checks run in order, so at 1 or below the second assignment wins and the
            // level-1 sprite shows. A burned barrel keeps the burned sprite at any level.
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

    private void OnCollisionEnter2D(Collision2D other)
    {
        // A stone, box or barrel hitting faster than 1 removes 2 points, so two such hits break an
        // undamaged barrel (3 → 1 → −1).
        if (other.gameObject.tag == "stone" || other.gameObject.name == "box" || other.gameObject.name == "barrel")
        {
            if (other.relativeVelocity.magnitude > 1)
            {
                destructionLevel -= 2f;
            }
        }

        if (other.gameObject.tag == "wood" || other.gameObject.name == "pillar_long" || other.gameObject.name == "pillar_short")
        {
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
                // At speeds from 8 to 12, the barrel breaks outright if this hit would leave 1 or
                // less. For example, 1.1 − 0.2 = 0.9, so the level is set to 0 and the next line
                // pushes it below zero.
                if (destructionLevel - damage <= 1)
                {
                    //break barrel
                    destructionLevel = 0f;
                }
            }
            else
            {
                damage = 0.1f;
            }

            // The rabbit's multiplier scales every speed band, so a multiplier of 2 turns the 0.3
            // hit into 0.6.
            destructionLevel -= damage * destructionMultiplier;

        }
    }

    public void destroyOneLevel()
    {
        destructionLevel -= 1.1f;
    }

    public void burn(bool destroyObject = false)
    {
        // Overwrites the level with 0.8 whatever the earlier damage. With destroyObject set, the
        // barrel is removed immediately, without the breaking sound or particles.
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
