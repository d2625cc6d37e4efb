/*
 * Drives cut-scene navigation: loadLevel plays the click sound, waits for its length, then loads a
 * World 1 level or the menu scene. loadLevelClick sets noAudio and invokes the Canvas/Button
 * onClick handlers, so tap-to-skip runs the same handlers silently.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CutSceneGUI : MonoBehaviour {

	public AudioClip cutSceneSpeech;
	public AudioClip clickSound;

	bool noAudio;

	public void loadLevel (int level) {

		StartCoroutine(LoadlLevelAndPlayClickSound(level));
	}

	//used for tap to skip
	public void loadLevelClick () {
		noAudio = true;
		Button nextCutsceneButton = GameObject.Find("Canvas/Button").GetComponent<Button>();
		nextCutsceneButton.onClick.Invoke();
	}

	public void playCutsceneSpeech () {
		this.GetComponent<AudioSource>().PlayOneShot(cutSceneSpeech);
	}

	IEnumerator LoadlLevelAndPlayClickSound (int level) {
		
		if(!noAudio) {
			this.GetComponent<AudioSource>().PlayOneShot(clickSound);
			yield return new WaitForSeconds(clickSound.length);
		}
		
		// Level 3 loads World1Level3; zero or a negative value loads mainMenuOld.
		if (level > 0)
		{
			Application.LoadLevel("World1Level" + level);
		}
		else {
			Application.LoadLevel("mainMenuOld");
		}
	}
}
