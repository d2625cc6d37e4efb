using UnityEngine;

public class Drink : MonoBehaviour {
	public AudioClip glassSound;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		// Skipped for the character, so the bottle stays intact when it hits the player.
		if(collision.gameObject.name != "rabbit")
		{
			// if we dont hit the player character
			AudioManager audioManager = new AudioManager();
			audioManager.Play2DClipAtPoint(glassSound);
			ParticleEffectsHelper.Instance.BreakingGlass(gameObject.transform.position);
			// Destroy comes last, after the sound and shards have taken the bottle's position.
			Destroy(gameObject, 0.0f);

		}
	}
}
