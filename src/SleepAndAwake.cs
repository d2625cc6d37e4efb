using UnityEngine;

// This script is aimed at increasing performance when having
//  a lot of objects on screen. 
// the idea is to sleep all objects (rigidbodies/NPCs etc) that
// is far from the main character. 
// As soon as the main char is within 'enableDistance' the objects
// will be awaken.
// When the main character then walk away with a distance of 'destroyDistance'
//  the objects will be sleept again. This should be in such a way that 
// the main character does not notice anywhere that things are disabled. 
// As an example, game objects behind the character should not be 
// able to be seen

public class SleepAndAwake : MonoBehaviour {
	// the rabbit script in the scene
	Player rabbit;
	
	// default values
	public int destroyDistance = 100;
	// default values
	public int enableDistance = 20;
	
	// Use this for initialization
	void Start () {
		// GameObject.Find returns null when no object is named "rabbit", so this line then throws
		// before physics is disabled.
		rabbit = GameObject.Find("rabbit").GetComponent<Player>();
		//When the scene starts - sleep all things
		disablePhysics();
	}
	
	// Update is called once per frame
	void Update () {
		// no need to remove everything if there are no rabbit
		if(!rabbit)
			return;
		
		// get the distance to the character
		float currentDist = Vector3.Distance(rabbit.transform.position, gameObject.transform.position);

		// is it close enough to disable sleeping..
		if(currentDist<enableDistance)
			enablePhysics();
		
		// is it far behind?...
		if(currentDist>destroyDistance){
			// and the object is behind
			if(rabbit.transform.position.x>gameObject.transform.position.x){
				// remove all physics.
				destroyThem();
			}
		}
	}
	
	/// <summary>
	/// Runs once from Start, so every child rigidbody begins asleep.
	/// </summary>
	void disablePhysics(){
		// disable all rigidbodies so that they won't be
		// updated in the update loop
		Rigidbody2D[] rbs = GetComponentsInChildren<Rigidbody2D>();
		foreach(Rigidbody2D rb in rbs){
			//Sleep - this set the rigidbody to inactive to 
			// increase performance
			rb.Sleep();
			// Kinematic bodies ignore gravity and forces, so they stay where they were placed.
			rb.isKinematic = true;
			rb.fixedAngle = true;
		}
	}
	/// <summary>
	/// Called every frame while the rabbit is within enableDistance, so these values are set again
	/// each frame.
	/// </summary>
	void enablePhysics(){
		// enable all rigidbodies
		Rigidbody2D[] rbs = GetComponentsInChildren<Rigidbody2D>();
		foreach(Rigidbody2D rb in rbs){
			rb.isKinematic = false;
			rb.fixedAngle = false;
		}
	}
	
	// Destroys the rigidbodies
	void destroyThem(){
		Rigidbody2D[] rbs = GetComponentsInChildren<Rigidbody2D>();
		foreach(Rigidbody2D rb in rbs){
			// This destroys the rigidbody's whole game object, not just the component.
			Destroy(rb.gameObject);
		}
	}
}
