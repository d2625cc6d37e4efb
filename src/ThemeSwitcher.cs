/*
 * Chooses a visual theme when the scene starts and applies it to background objects, the camera
 * and dust particles. Start looks up bushPlane, hillPlane, the sky quad (falling back to
 * randomSky) and CameraA or Camera. It saves the camera's own background colour as the blue-sky
 * default, then picks space for World 1 level 13 and up. The sky themes share resetSky, which
 * re-enables the planes and sky and stops the dust; the space theme hides them and plays the dust
 * instead.
 */
using UnityEngine;

public class ThemeSwitcher : MonoBehaviour {
	private GameObject bushPlane;
	private GameObject hillPlane;
	private GameObject BG1Quad;
	private Camera cam;
	private ParticleSystem Dust02;

	private Color defaultThemeCamColor;
	
	void Start () {
		bushPlane = GameObject.Find("bushPlane");
		hillPlane = GameObject.Find("hillPlane");
		BG1Quad = GameObject.Find("BG1 Quad");
		if(BG1Quad == null) BG1Quad = GameObject.Find("randomSky");
		if(GameObject.Find("CameraA")) cam = GameObject.Find("CameraA").GetComponent<Camera>();
		else cam = GameObject.Find("Camera").GetComponent<Camera>();
		Dust02 = GameObject.Find("Dust 02").GetComponent<ParticleSystem>();

		// Captured before activateTheme runs, so the blue theme restores the scene's original
		// colour after another theme has changed it.
		defaultThemeCamColor = cam.backgroundColor;

		int themeID = 0;
		if(GameObject.Find("levelGoal")) {
			LevelGoal levelGoal = GameObject.Find("levelGoal").GetComponent<LevelGoal>();
			
			//spaceTheme
			if(levelGoal.currentWorld == 1 && levelGoal.currentLevel >= 13) themeID = 1;
		}


		activateTheme(themeID);
	}
	
	void Update () {
	}
	
	/// <summary>
	/// IDs other than 1, 2 and 3, including 0, fall back to the blue sky.
	/// </summary>
	public void activateTheme(int themeID) {
		if(themeID == 1) loadSpaceTheme();
		else if(themeID == 2) loadGreenSkyTheme();
		else if(themeID == 3) loadPinkSkyTheme();
		else loadBlueSkyTheme();
	}

	private void resetSky(Color col) {
		RandomSky BG1 = null;

		if(bushPlane) bushPlane.SetActive(true);
		if(hillPlane) hillPlane.SetActive(true);
		
		if(BG1Quad) {
			BG1 = BG1Quad.GetComponent<RandomSky>();
			BG1Quad.SetActive(true);
		}
		
		if(cam) {
			cam.backgroundColor = col;

			//level editor and world scenes use a larger background size
			if(Application.loadedLevelName.Contains("World") || Application.loadedLevelName.Contains("levelEditor")) cam.orthographicSize = 8f;
			else cam.orthographicSize = 5f;
		}
		
		if(Dust02) {
			Dust02.Stop();
		}


		if(BG1) BG1.refreshSky();
	}
	
	void loadBlueSkyTheme() {
		resetSky(defaultThemeCamColor);
	}
	
	void loadGreenSkyTheme() {
		Color col = new Color(0.8784f, 0.996f, 0.7839f, 0f);
		resetSky(col);
	}
	
	void loadPinkSkyTheme() {
		Color col = new Color(0.996f, 0.7839f, 0.97647f, 0f);
		resetSky(col);
	}
	
	void loadSpaceTheme() {
		Color cl = new Color(0f,0f,0f);
		if(bushPlane) bushPlane.SetActive(false);
		if(hillPlane) hillPlane.SetActive(false);
		
		if(BG1Quad) BG1Quad.SetActive(false);
		
		if(cam) {
			cam.backgroundColor = cl;
			cam.orthographicSize = 4f;
		}

		if(Dust02) {
			Dust02.Play();
		}
	}

}
