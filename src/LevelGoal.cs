/*
 * When the object named "rabbit" first enters this trigger, the goal tells that Player it has
 * arrived. If a scoreboard is assigned, it gets the collected star count and slides in. The public
 * load methods then replay the level, go to the next one or return to the menu, all by scene name.
 */
using UnityEngine;

/// <summary>
/// A negative currentWorld marks a level editor level; levelEditorLevel is set when that level was
/// downloaded.
/// </summary>
public class LevelGoal : MonoBehaviour {
	public int currentWorld;
	public int currentLevel;
	public string levelEditorLevel;

	public Animator scoreboardAnimator;

	private bool isReached = false;

	void OnTriggerEnter2D (Collider2D other) {
		if (other.name != "rabbit" || isReached) return;
		isReached = true;

		Player rabbit = GameObject.Find("rabbit").GetComponent<Player>();
		rabbit.reachedGoal();

		if (scoreboardAnimator) {
			scoreboardAnimator.SetInteger("collectedStars", rabbit.getCollectedStars());
			scoreboardAnimator.SetTrigger("slideIN");
		}
	}

	public void LoadCurrentLevel () {
		if (currentWorld < 0 && !string.IsNullOrEmpty(levelEditorLevel)) {
			PlayerPrefs.SetString("LevelEditorLoadLevel", levelEditorLevel);
			Application.LoadLevel("levelEditor");
		} else if (currentWorld < 0) {
			Application.LoadLevel("levelEditor");
		} else {
			Application.LoadLevel("World" + currentWorld + "Level" + currentLevel);
		}
	}

	public void LoadNextLevel () {
		// With currentWorld 2 and currentLevel 3 this asks for "World2Level4".
		Application.LoadLevel("World" + currentWorld + "Level" + (currentLevel + 1));
	}

	public void LoadLevelSelector () {
		Application.LoadLevel("mainMenu");
	}
}
