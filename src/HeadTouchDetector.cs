using UnityEngine;

public class HeadTouchDetector : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{
		// Pass-through triggers and the goal do not count as a head bump.
		if (other.name == "bigProblemTrigger" || other.name == "star" || other.name == "levelGoal" || other.name == "letterTrigger") {
			
			return;
		}
		Player rabbit = GameObject.Find ("rabbit").GetComponent<Player> ();
		
		rabbit.headHit ();
	}
}
