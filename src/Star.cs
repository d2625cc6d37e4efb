using UnityEngine;

// The star script is connected to the star prefabs that is
// the collectible stars.

public class Star : IDraggable {
	// Use this for initialization
	void Start () {
		// The rabbit field used below is inherited from IDraggable, since Star does not declare
		// it.
		base.Start();
	}
	
	/// <summary>
	/// This needs a solid collision, so a trigger collider on the star would never count.
	/// </summary>
	void OnCollisionEnter2D( Collision2D other){
		// is it the rabbit?
		if(other.gameObject.name=="rabbit")
		{
			// tell the rabbit to make a sound and increase the number of stars
			rabbit.collectStar();
			// remove the star
			Destroy(gameObject);
		}
	}
}
