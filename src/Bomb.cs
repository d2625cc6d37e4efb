/*
 * Explodes when the bomb collides with anything other than the rabbit, or when startExplosion is
 * called directly. The explosion pushes each rigidbody within radius, except the rabbit, away with
 * a force that falls off linearly with distance. It calls the matching burn method on wood, stone,
 * box, barrel, carton and pillar objects, found by tag or by name. Finally it spawns the explosion
 * particles and deactivates the bomb.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
    private bool explosionstart;
    private Animator animator;
    public float radius = 4f;
    public float power = 2000f;
    private Player rabbit;
    private float explosionDuration = 5.8f;

    void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetTrigger("burnDown");
        rabbit = GameObject.Find("rabbit").GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        // Destroy is called once explosionDuration, counted down each frame while explosionstart
        // is set, drops below zero.
        if (explosionstart == true)
        {
            explosionDuration -= Time.deltaTime;
            if (explosionDuration < 0)
            {
                Destroy(gameObject);
            }
        }

    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.name != "rabbit")
        {
            startExplosion();
        }
    }

    public void startExplosion()
    {
        // explosionstart is set at the end, so repeated collisions or calls cannot explode the
        // bomb twice.
        if (explosionstart != true)
        {
            Vector2 explosionPos = transform.position;
            Collider2D[] colliders = Physics2D.OverlapCircleAll(explosionPos, radius);
            foreach (Collider2D hit in colliders)
            {
                if (hit && hit.GetComponent<Rigidbody2D>() && (hit.name != "rabbit"))
                    AddExplosionForce(hit, power, explosionPos, radius);

                // These burn calls are keyed on tag or name only, so they apply to objects with or
                // without a rigidbody.
                if (hit.gameObject.tag == "wood")
                    hit.gameObject.GetComponent<Wood>().burnWood();

                if (hit.gameObject.tag == "stone")
                    hit.gameObject.GetComponent<Stone>().burnStone();

                if (hit.gameObject.name == "box")
                    hit.gameObject.GetComponent<Box>().burn();

                if (hit.gameObject.name == "barrel")
                    hit.gameObject.GetComponent<Barrel>().burn();

                if (hit.gameObject.name == "carton1")
                    hit.gameObject.GetComponent<Carton>().burn();

                if (hit.gameObject.name == "carton2")
                    hit.gameObject.GetComponent<Carton>().burn();

                if (hit.gameObject.name == "pillar_long")
                    hit.gameObject.GetComponent<Pillar>().burn();

                if (hit.gameObject.name == "pillar_short")
                    hit.gameObject.GetComponent<Pillar>().burn();


            }

            ParticleEffectsHelper.Instance.Explosion(gameObject.transform.position);
            explosionstart = true;
            gameObject.SetActive(false);
        }
    }

    public static void AddExplosionForce(Collider2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        Vector3 dir = (body.transform.position - explosionPosition);
        // Example: with radius 4, a body 1 unit away gets wearoff 1 − 1/4 = 0.75, so power 2000
        // becomes 1500 along the direction away from the bomb. At 4 or more units the wearoff
        // clamps to 0.
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        if (wearoff < 0)
        {
            wearoff = 0;
        }

        body.GetComponent<Rigidbody2D>().AddForce(dir.normalized * explosionForce * wearoff);
    }
}
