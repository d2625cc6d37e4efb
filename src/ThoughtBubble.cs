/*
 * Shows a letter in a bubble that follows the rabbit, 2 units right and 9.5 up, each frame.
 * ShowLetter stores the index, sets the gedankenblase/Letter sprite and triggers the bubble
 * animation. PlayLetterSound reuses that stored index to pick its clip, so it plays letter 0 until
 * ShowLetter has run.
 */
using UnityEngine;

public class ThoughtBubble : MonoBehaviour {
	public Sprite[] letterSprites;
	public AudioClip[] letterSounds;
	
	private Player rabbit;
	private Animator anim;
	
	private int letterID;
	private int numberID;
	
	void Start () {
		anim = GetComponent<Animator>();
		rabbit = GameObject.Find("rabbit").GetComponent<Player>();
	}
	
	void Update () {
		if(rabbit == null) return;
		
		Vector3 pos = rabbit.transform.position;
		pos.x += 2f;
		pos.y += 9.5f;
		
		transform.position = pos;
	}
	
	public void ShowLetter (int letterID) {
		this.letterID = letterID;
		GameObject.Find("gedankenblase/Letter").GetComponent<SpriteRenderer>().sprite = letterSprites[letterID];
		
		anim.SetTrigger("startShowBubble");
	}
	
	public void PlayLetterSound () {
		StartCoroutine(rabbit.talkAnimationRoutine(letterSounds[letterID], false));
	}
	
	public void ContinueStopAndTalk () {
		rabbit.StopAndTalk(true);
	}
}
