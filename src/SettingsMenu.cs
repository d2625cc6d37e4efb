/*
 * Backs two screens, chosen by isSettingsMenu. In the settings menu, one slider sets and saves the
 * soundtrack volume and two toggles show the control side. In the level editor, toggle lists show
 * the saved soundtrack and background. The public setters write the choice to PlayerPrefs and then
 * play the click sound in a coroutine, and the theme setter also tells ThemeSwitcher to switch at
 * once. "BackGroundTheme" is the same key RandomSky reads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class SettingsMenu : MonoBehaviour
{

	public bool isSettingsMenu;
	/// <summary>
	/// In the settings menu this one slider is read both as the soundtrack volume and, in
	/// leButtonSizeSliderChanged, as a button size step.
	/// </summary>
	private Slider leButtonSizeSlider;
	private Button buttoSizeTestButton;
	private AudioClip clickSound;
	private Toggle toggleLeft;
	private Toggle toggleRight;

	// soundtrack toggles
	private List<Toggle> toggleST;

	// backgrounds toggles
	private List<Toggle> toggleBG;


	void Start ()
	{
		
		if(isSettingsMenu){
			
			leButtonSizeSlider = GameObject.Find ("LEButtonSizeSlider").GetComponent<Slider> ();
			buttoSizeTestButton = GameObject.Find ("ButtonSizeTestButton").GetComponent<Button> ();

			float musicVol = PlayerPrefs.GetFloat ("SountrackVolume", 1f);

			// The saved volume is applied to the slider, the menu sound icon and the "CameraA"
			// audio source, so all three agree on entry.
			leButtonSizeSlider.value = musicVol;
			if(Camera.main.GetComponent<MenuGUI>()){
				Camera.main.GetComponent<MenuGUI>().showSoundIconBasedOnVolume();
			}
			GameObject.Find("CameraA").GetComponent<AudioSource>().volume = musicVol;

			toggleLeft = GameObject.Find ("ToggleLeftHander").GetComponent<Toggle> ();
			toggleRight = GameObject.Find ("ToggleRightHander").GetComponent<Toggle> ();

			int gameControlSide = PlayerPrefs.GetInt("GameControlSide", 1);
			// A saved 0 selects left; 1 or any other value selects right.
			if (gameControlSide == 0) {
				toggleLeft.isOn = true;
			} else {
				toggleRight.isOn = true;
			}


			// The click sound is taken from MenuGUI on "Main Camera" here and on "rabbit" in the
			// editor branch; if it is null, the coroutines skip the sound.
			clickSound = GameObject.Find ("Main Camera").GetComponent<MenuGUI> ().clickSound;

		}else{

			// load all react boxes for soundtrack  
			toggleST = new List<Toggle>();
			toggleST.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLESoundTrack1").GetComponent<Toggle> ());
			toggleST.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLESoundTrack2").GetComponent<Toggle> ());
			toggleST.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLESoundTrack3").GetComponent<Toggle> ());
			toggleST.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLESoundTrack4").GetComponent<Toggle> ());
			toggleST.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLESoundTrack5").GetComponent<Toggle> ());
			toggleST.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLESoundTrack6").GetComponent<Toggle> ());
			toggleST.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLESoundTrack7").GetComponent<Toggle> ());
			toggleST.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLESoundTrack8").GetComponent<Toggle> ());

			int soundtrack = PlayerPrefs.GetInt ("Soundtrack", 0);
			// The saved soundtrack id indexes the eight toggles directly, so it must be 0 to 7.
			toggleST [soundtrack].isOn = true;

			// load all react boxes for backgrounds  
			toggleBG = new List<Toggle>();
			// The toggles are added in the order 1, 4, 2, 3, so theme id 1 selects the Background4
			// toggle and ids 2 and 3 select Background2 and Background3.
			toggleBG.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLEBackground1").GetComponent<Toggle> ());
			toggleBG.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLEBackground4").GetComponent<Toggle> ());
			toggleBG.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLEBackground2").GetComponent<Toggle> ());
			toggleBG.Add(GameObject.Find ("LEActionPanel/LESubMenus/BackPanel/ToggleLEBackground3").GetComponent<Toggle> ());

			int backgroundTheme = PlayerPrefs.GetInt ("BackGroundTheme", 0);
			toggleBG [backgroundTheme].isOn = true;

			clickSound = GameObject.Find ("rabbit").GetComponent<MenuGUI> ().clickSound;
		}
	}

	void Update()
	{}


	/// <summary>
	/// Theme ids are 0 blue sky, 1 space, 2 green sky and 3 pink sky; RandomSky has separate arrays
	/// only for 2 and 3.
	/// </summary>
	public void SetBlueSkyBG()
	{
		StartCoroutine(playClickSoundAndSetThemeID(0));
	}


	public void SetSpaceBG()
	{
		StartCoroutine(playClickSoundAndSetThemeID(1));
	}


	public void SetGreenSkyBG()
	{
		StartCoroutine(playClickSoundAndSetThemeID(2));
	}


	public void SetPinkSkyBG()
	{
		StartCoroutine(playClickSoundAndSetThemeID(3));
	}

	public void SetSoundtrack(int soundtrackID)
	{
		StartCoroutine (playClickSoundAndSetSoundtrackID(soundtrackID));
	}


	IEnumerator playClickSoundAndSetThemeID(int themeID){			
		// The id is saved and applied before the sound plays, so nothing waits on the click; the
		// yield only holds the coroutine for the clip's length.
		PlayerPrefs.SetInt ("BackGroundTheme", themeID);

		// switch background if neccesairy 
		GameObject.Find("ThemeSwitcher").GetComponent<ThemeSwitcher>().activateTheme(themeID);

		if (clickSound) {
			GetComponent<AudioSource> ().PlayOneShot (clickSound);
			yield return new WaitForSeconds (clickSound.length);
		} else {		
			yield return new WaitForSeconds (0);
		}
	}

	IEnumerator playClickSoundAndSetSoundtrackID(int soundtrackID){			
		PlayerPrefs.SetInt ("Soundtrack", soundtrackID);

		if (clickSound) {
			GetComponent<AudioSource> ().PlayOneShot (clickSound);
			yield return new WaitForSeconds (clickSound.length);
		} else {		
			yield return new WaitForSeconds (0);
		}

	}


	public void SetGameControlSide(int side){
		// The side is saved here, before the coroutine starts, so the coroutine only plays the
		// sound.
		PlayerPrefs.SetInt ("GameControlSide", side);
		StartCoroutine (playClickSoundAndSetGameControlSide(side));
	}

	IEnumerator playClickSoundAndSetGameControlSide(int side){

		if (clickSound) {
			GetComponent<AudioSource> ().PlayOneShot (clickSound);
			yield return new WaitForSeconds (clickSound.length);
		} else {		
			yield return new WaitForSeconds (0);
		}
	}


	public void leButtonSizeSliderChanged(){		
		Vector3 theScale = new Vector3(0.5f,0.5f,0.5f);

		float btnSize = 1f;

		// The slider value is truncated: 1.7 gives step 1, a test button scale of 0.3 and a saved
		// size of 0.5. Values outside 0 to 2 keep scale 0.5 and size 1.
		switch ((int)leButtonSizeSlider.value) {
			case 0:
				theScale = new Vector3(0.15f,0.15f,0.15f);
				btnSize = 0.25f;
				break;
			case 1:
				theScale = new Vector3(0.3f, 0.3f, 0.3f);
				btnSize = 0.5f;
				break;
			case 2:
				theScale = new Vector3(0.5f,0.5f,0.5f);
				btnSize = 1f;
				break;
		}

		// change size of testbutton
		buttoSizeTestButton.transform.localScale = theScale;

		// set new min / max button size by pref value 
		PlayerPrefs.SetFloat ("LEButtonSize", btnSize);
	}

	public void SoundTrackVolumenChanged(){		
		GameObject.Find("CameraA").GetComponent<AudioSource>().volume = leButtonSizeSlider.value;

		// save volume 
		PlayerPrefs.SetFloat ("SountrackVolume", leButtonSizeSlider.value);
	}
}
