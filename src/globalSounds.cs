using UnityEngine;

/// <summary>
/// Holds clips shared between scripts; Wood reads woodBreakSounds from the rabbit.
/// </summary>
public class globalSounds : MonoBehaviour {
	public AudioClip[] woodBreakSounds;
	public AudioClip cartonSound;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
