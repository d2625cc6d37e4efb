/*
 * Standalone breakable wood piece using Wood's collision damage rules. It has no mass scaling, no
 * draggable base and no sound lookup in Start, so breakingSound comes only from the inspector.
 */
using UnityEngine;

public class woodRandom : MonoBehaviour {
	public Sprite spriteBrokenwoodDestLevel1;
	public Sprite spriteBrokenwoodDestLevel2;
	public Sprite spriteWoodBurned;
	public AudioClip[] breakingSound;

	private bool isBurned;

	private float destructionLevel = 3;

	void Update () {
		if(isBurned) {
			gameObject.GetComponent<SpriteRenderer>().sprite = spriteWoodBurned;
		}
		else {
			// These checks have no lower bound, so both can apply and the later one wins; at or
			// below 0 the level 1 sprite is set just before the piece breaks.
			if (destructionLevel <= 2) {
				gameObject.GetComponent<SpriteRenderer>().sprite = spriteBrokenwoodDestLevel2;
			}
			if (destructionLevel <= 1) {
				gameObject.GetComponent<SpriteRenderer>().sprite = spriteBrokenwoodDestLevel1;
			}
		}
		if (destructionLevel <= 0)
		{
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
	
	void OnCollisionEnter2D (Collision2D other) {
		// velocity of the player is supposed to be around 10
		// while the impact of stone is higher than 10
		if (other.gameObject.tag == "stone")
		{
			if(other.relativeVelocity.magnitude > 1) {
				// A stone faster than 1 removes 2, so two such hits break a fresh piece.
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
				// With destPower already 0.2, a medium rabbit hit at 1.2 or below snaps to 0
				// before the multiplied 0.2 is subtracted.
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
		if(pos.x > 1.1f || pos.y > 1.1f) {
			gameObject.GetComponent<Rigidbody2D>().Sleep();
			gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
			gameObject.GetComponent<Rigidbody2D>().fixedAngle = true;
		}
		else {
			gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
			gameObject.GetComponent<Rigidbody2D>().fixedAngle = false;
		}
	}

	public void burnWood(bool destroyWood = false) {
		// Unlike Wood, burning again does not zero the level; each burn resets it to 0.8.
		// destroyWood removes the piece without marking it burned.
		destructionLevel = .8f;
		if(destroyWood) {
			Destroy(gameObject,0f);
		}
		else isBurned = true;
	}
}
