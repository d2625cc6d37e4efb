using UnityEngine;

/// <summary>
/// pillar_long and pillar_short wear like Box: 3 levels, sprite swaps at 2 and 1, break at 0.
/// </summary>
public class Pillar : IDraggable {
	public Sprite spriteDestructionLevel1;
	public Sprite spriteDestructionLevel2;
	public Sprite spriteBurned;

	public AudioClip breakingSound;

	public float defaultScale = 1f;

	private bool isBurned = false;
	private float initialMass;
	private const float massMultiplier = 1.8f;
	private float destructionLevel = 3f;

	void Start () {
		base.Start();
		initialMass = GetComponent<Rigidbody2D>().mass;
	}

	void Update () {
		GetComponent<Rigidbody2D>().mass = initialMass * ((transform.localScale.x * massMultiplier) / defaultScale);
		if (GetComponent<Rigidbody2D>().mass < 1) {
			GetComponent<Rigidbody2D>().mass = 1;
		}

		if (isBurned) {
			gameObject.GetComponent<SpriteRenderer>().sprite = spriteBurned;
		} else {
			if (destructionLevel <= 2) {
				gameObject.GetComponent<SpriteRenderer>().sprite = spriteDestructionLevel2;
			}
			if (destructionLevel <= 1) {
				gameObject.GetComponent<SpriteRenderer>().sprite = spriteDestructionLevel1;
			}
		}

		if (destructionLevel <= 0) {
			new AudioManager().Play2DClipAtPoint(breakingSound);
			if (isBurned) {
				ParticleEffectsHelper.Instance.BreakingBurnedWood(gameObject.transform.position);
			} else {
				ParticleEffectsHelper.Instance.BreakingWood(gameObject.transform.position);
			}
			Destroy(gameObject, 0);
		}
	}

	void OnCollisionEnter2D (Collision2D other) {
		if (other.gameObject.tag == "stone" || other.gameObject.name == "box" || other.gameObject.name == "barrel") {
			if (other.relativeVelocity.magnitude > 1) {
				destructionLevel -= 2f;
			}
		}

		if (other.gameObject.tag == "wood" || other.gameObject.name == "pillar_long" || other.gameObject.name == "pillar_short") {
			if (other.relativeVelocity.magnitude > 12) {
				destructionLevel -= 0.2f;
			} else if (other.relativeVelocity.magnitude > 1) {
				destructionLevel -= 0.1f;
			} else {
				destructionLevel -= 0.04f;
			}
		}

		if (other.gameObject.name == "rabbit") {
			float destructionMultiplier = GameObject.Find("rabbit").GetComponent<Player>().destructionMultiplier;
			float damage = 0f;

			if (other.relativeVelocity.magnitude > 12) {
				damage = 0.3f;
			} else if (other.relativeVelocity.magnitude >= 8) {
				damage = 0.2f;
				if (destructionLevel - damage <= 1) {
					destructionLevel = 0f;
				}
			} else {
				damage = 0.1f;
			}

			destructionLevel -= damage * destructionMultiplier;
		}
	}

	public void destroyOneLevel () {
		destructionLevel -= 1.1f;
	}

	public void burn (bool destroyObject = false) {
		destructionLevel = 0.8f;
		if (destroyObject) {
			Destroy(gameObject, 0);
		} else {
			isBurned = true;
		}
	}
}
