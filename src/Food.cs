/*
 * When the rabbit touches it, hands its sprite to the rabbit's two eating sprites at 0.3 scale. It
 * then triggers the collect text and the eating emotion with the second collecting sound, and
 * removes itself.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
	void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.name == "rabbit") {
			Player rabbit = other.gameObject.GetComponent<Player> ();

			Vector3 eatingScale = new Vector3 (0.3f, 0.3f, 0f);
			
			rabbit.foodEatingSprite.sprite = gameObject.GetComponent<SpriteRenderer> ().sprite;
			rabbit.foodEatingSpriteLeft.sprite = gameObject.GetComponent<SpriteRenderer> ().sprite;

			
			rabbit.foodEatingSprite.transform.localScale = eatingScale;
			rabbit.foodEatingSpriteLeft.transform.localScale = eatingScale;
				
			rabbit.sayCollectingElemenText (3);
				
			rabbit.emotions.animationAudio = new AudioClip[]{ rabbit.startCollectingSound [1] };
			rabbit.emotions.eat (false);
			Destroy (gameObject);
		}
	}	


}
