/*
 * activate switches the ball's body over to physics and wakes it, so it moves at once.
 */
using UnityEngine;

public class MagicBall : MonoBehaviour {
	public bool isActivated = false;

	public void activate () {
		GetComponent<Rigidbody2D>().isKinematic = false;
		GetComponent<Rigidbody2D>().WakeUp();
		isActivated = true;
	}
}
