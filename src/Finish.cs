/*
 * A breakable goal: rabbit hits lower a destruction level, which swaps the sprite and finally
 * plays the goal particles and removes the object. Its collider is off in level editor mode.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
	public Sprite spriteBrokenDestLevel1;
	public Sprite spriteBrokenDestLevel2;
	float destructionLevel = 3f;
	Player rabbit;

	BoxCollider2D boxCollider;
	// Use this for initialization
	void Start ()
	{
		rabbit = GameObject.Find ("rabbit").GetComponent<Player> ();
		boxCollider = GetComponent<BoxCollider2D> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		//take only effect in level editor mode
		if (rabbit && rabbit.isLevelEditorMode) {
			if (boxCollider.enabled) {

				boxCollider.enabled = false;
			}

		} else {
			if (!boxCollider.enabled) {

				boxCollider.enabled = true;
			}
		}

		// Starting at 3, one rabbit hit (−2) leaves 1; both checks then pass and the level-1
		// sprite wins. A second hit (−1) destroys the object. Each hit from an object named Finish
		// takes only 0.4.
		if (destructionLevel <= 2) {
			
			gameObject.GetComponent<SpriteRenderer> ().sprite = spriteBrokenDestLevel2;
		}
		if (destructionLevel <= 1) {
			
			gameObject.GetComponent<SpriteRenderer> ().sprite = spriteBrokenDestLevel1;
		}
		if (destructionLevel <= 0) {
			
			// Needs a parent with a child named goalParticleSystem.
			ParticleSystem system = 
				transform.parent.Find ("goalParticleSystem").GetComponent<ParticleSystem> ();
			
			if (!system.isPlaying) {
				
				system.Stop ();
				system.Play ();
			}
			Destroy (gameObject, 0);
		}
	}

	void OnCollisionEnter2D (Collision2D other)
	{
		if (other.gameObject.name == "rabbit") {
			
			destructionLevel -= 2;
		}
		if (other.gameObject.name == "Finish") {
			
			destructionLevel -= 0.4f;
		}
	}
}
