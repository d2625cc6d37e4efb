/*
 * Keeps the HingeJoint2D wheel motor off until the Player's isGameStart becomes true, then
 * switches it on.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour {
	private Player rabbit;
	private HingeJoint2D wheel;

	void Start () {
		rabbit = GameObject.Find("rabbit").GetComponent<Player>();
		wheel = this.gameObject.GetComponent<HingeJoint2D>();
		wheel.useMotor = false;
	}
	
	void Update () {
		if(rabbit.isGameStart) {
			wheel.useMotor = true;
		}
	}
}
