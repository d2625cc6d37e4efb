using UnityEngine;

// for playing a dialog sound when the character passes by the trigger.
public class SoundTrigger : MonoBehaviour {
	public AudioClip soundClip;
	private bool played;
	
	// the rabbit script reference
	private Player rabbit;
	
	// Use this for initialization
	void Start () {
		played=false;
		rabbit = GameObject.Find("rabbit").GetComponent<Player>();
	}
	
	void OnTriggerEnter2D(Collider2D other){
		
		// Matches by object name, and the played flag limits the dialogue to once per trigger.
		if (other.name=="rabbit" && !played) {
			// stop the normal things and also stops the rabbit if he has 
			// aggroed mouse..
			rabbit.StopAndTalk(false);
			// Set before the coroutine starts so that entering again during playback cannot start
			// it twice.
			played=true;
			// start routine that stops playing
			StartCoroutine(rabbit.talkAnimationRoutine(soundClip,true));
		}
	}
}
