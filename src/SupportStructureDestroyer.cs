/*
 * Destroys this object once its x is within destroyDistanceToRabbit of a point 7 units left of the
 * rabbit: rabbit at 20 and object at 11 give 2, below 3.
 */
using UnityEngine;

public class SupportStructureDestroyer : MonoBehaviour {
	private Player rabbit;

	public float destroyDistanceToRabbit = 3.0f;

	void Start () {
		rabbit = GameObject.Find("rabbit").GetComponent<Player>();
	}
	
	void Update () {
		if(!rabbit) return;

		float distanceToRabbit = Mathf.Abs(transform.position.x - (rabbit.transform.position.x - 7));

		if(distanceToRabbit < destroyDistanceToRabbit) {
			Destroy(gameObject);
		}
	}
}
