/*
 * enableGameStartButton makes the assigned start button clickable; with none assigned it does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour {
	public Button startButton;

	public void enableGameStartButton () {
		if (startButton) {
			startButton.interactable = true;
		}
	}
}
