using UnityEngine;

/*
	This script is connected at a child game object
	to the rabbit (if it has one).
	the purpose is to detect stairs and make more steps
	upwards.
*/ 

public class StairDetector : MonoBehaviour {
	
	/// <summary>
	/// This fires on every physics step while overlapping, so steps repeat as long as contact
	/// lasts.
	/// </summary>
	void OnTriggerStay2D(Collider2D other){
		if(other.tag=="wood" || other.tag=="stone" || other.tag=="glass"){
			Player rabbit = GameObject.Find("rabbit").GetComponent<Player>();
			// make a step
			rabbit.doStairStep();
		}
	}
}
