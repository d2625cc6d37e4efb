/*
 * Saves a screenshot of the screen to the given file name.
 */
using UnityEngine;

public class ScreenshotTaker : MonoBehaviour {
	public void takeScreenshot (string file) {
		Application.CaptureScreenshot(file);
	}
}
