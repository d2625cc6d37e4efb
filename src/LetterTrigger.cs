/*
 * When the rabbit enters, stops it to talk, shows this trigger's letter in the thought bubble and
 * removes itself.
 */
using UnityEngine;

public class LetterTrigger : MonoBehaviour
{
	public int letterID = 0;
	/// <summary>
	/// One flag per letter, held per instance; letterID must be 0 to 25 or the lookup throws.
	/// </summary>
	private bool[] played = new bool[26];
	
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
		if (other.name == "rabbit") {
			
			Player rabbit = GameObject.Find ("rabbit").GetComponent<Player> ();
			
			if (!played[letterID]) {
				rabbit.StopAndTalk (false);
				
				played[letterID] = true;
				ThoughtBubble bubble = GameObject.Find ("gedankenblase").GetComponent<ThoughtBubble> ();
				
				bubble.ShowLetter (letterID);
				
				Destroy (gameObject);
			}
		}
	}
}
