/*
 * Builds and runs the in-game control overlay. Start keeps the left- or right-handed button set
 * chosen in PlayerPrefs, destroys the other, and wires every button to a rabbit action. It stores
 * the kept set's name on the rabbit, and all later path lookups use it. Update shows or hides the
 * controls by scene, pause and goal state, and refills the jumpback energy that jumpBackNotify
 * spends. The game starts either through the Go button's coroutine or through startGameAfterDelay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{

	Button pauseBtn;
	Canvas ctrlButtons;
	Player rabbit; // shortcut for rabbit for accessing rabbit methods
	bool jumpbackClicked;
	float jumpbackFill;
	GameObject panelLevelStart;
	const float JUMPBACKENERGY = 25f;
	public AudioClip clickSound;    
	
	bool showCtrlButtons = true;
	float startDelay = 5;
	
	// Use this for initialization
	void Start ()
	{
		int gameControlSide = 0;
		jumpbackFill = 100f;
		jumpbackClicked = false;
		
		LevelGoal goalObject = GameObject.Find ("levelGoal").GetComponent<LevelGoal> ();
		
		// remove the unneeded control buttons
		GameObject ctrlButtonsForUsage = null;
		GameObject ctrlButtonsForRemoval = null;
		// Defaults to 1, so any value other than 0 selects the right-handed set.
		gameControlSide = PlayerPrefs.GetInt ("GameControlSide", 1);
		
		if (gameControlSide == 0) //left-handed
				{
			
			ctrlButtonsForUsage = GameObject.Find ("CtrlButtonsL");
			ctrlButtonsForRemoval = GameObject.Find ("CtrlButtonsR");
				} 
		else //right-handed
				{
			
			ctrlButtonsForUsage = GameObject.Find ("CtrlButtonsR");
			ctrlButtonsForRemoval = GameObject.Find ("CtrlButtonsL");
				}
		
		//remove the not selected control Buttons
		DestroyImmediate (ctrlButtonsForRemoval, true);
		
		
		rabbit = GameObject.Find ("rabbit").GetComponent<Player> ();
		// Every later button lookup builds its path from this name, so it must be set before them.
		rabbit.goctrlName = ctrlButtonsForUsage.name;
		
		//link all the buttons with an event
		Button goButton = GameObject.Find ("HUDCanvas/GoButton").GetComponent<Button> ();
		Button funStuffButton = GameObject.Find ("HUDCanvas/FunStuffButton").GetComponent<Button> ();
		
		
		Button magicBallButton = GameObject.Find ("HUDCanvas/" +
				rabbit.goctrlName + "/MagicBallButton").GetComponent<Button> ();
		Button wallCrackerButton = GameObject.Find ("HUDCanvas/" +
				rabbit.goctrlName + "/ElixirButton").GetComponent<Button> ();
		Button jumpButton = GameObject.Find ("HUDCanvas/" +
				rabbit.goctrlName + "/JumpButton").GetComponent<Button> ();
		Button jumpbackButton = GameObject.Find ("HUDCanvas/" +
				rabbit.goctrlName + "/JumpbackButton").GetComponent<Button> ();
		Button pooButton = GameObject.Find ("HUDCanvas/" +
				rabbit.goctrlName + "/PooButton").GetComponent<Button> ();
		
		panelLevelStart = GameObject.Find ("HUDCanvas/LevelStartPanel");
		
		
		
		pauseBtn = GameObject.Find ("HUDCanvas/PauseButton").GetComponent<Button> ();
		
		ctrlButtons = GameObject.Find ("HUDCanvas/" + rabbit.goctrlName).GetComponent<Canvas> ();
		
		//hide buttons on startup
		ctrlButtons.enabled = false;
		
		//call functions if buttons got clicked
		goButton.onClick.AddListener (delegate {
			
			AudioClip startMusic = rabbit.GetComponent<RandomFunEngine> ().getStartSoundClip ();
			new AudioManager ().Play2DClipAtPoint (startMusic);
			
			// Waits for the fun-stuff animation to end before starting the game.
			StartCoroutine(startGameIfFunStaffFinished());
			
			

		}
		);
		
		
		pauseBtn.onClick.AddListener (delegate {

			GetComponent<AudioSource>().PlayOneShot(clickSound);
			rabbit.togglePause ();
		}

		);
		
		
		funStuffButton.onClick.AddListener(delegate { rabbit.doRabbitFunAtStart();});
		
		magicBallButton.onClick.AddListener (delegate {rabbit.DoPowerUpBomb ();});
		pooButton.onClick.AddListener (delegate {rabbit.DoPowerUpHighJump ();});
		wallCrackerButton.onClick.AddListener (delegate {rabbit.DoPowerUpWallCracker ();});
		
		jumpButton.onClick.AddListener (delegate {rabbit.buttonJump ();});
		
		// The flag marks this jump back as paid from the energy pool, which jumpBackNotify then
		// charges.
		jumpbackButton.onClick.AddListener (delegate {
			jumpbackClicked = true;
			rabbit.buttonJumpBack ();
		}
		);

		// Without the zoom-out intro, the Go and fun buttons and the logos are hidden and the
		// start panel animation runs instead.
		if( !rabbit.ZOOMOUTANDFUNSTUFF ) {

			Text levelNameText = GameObject.Find("HUDCanvas/LevelStartPanel/TextLevelName").GetComponent<Text>(); 

			// A negative world number marks a level editor level, whose name comes from
			// PlayerPrefs.
			if(goalObject.currentWorld < 0 ) {
				levelNameText.text =  "Level " +  PlayerPrefs.GetString("LevelEditor_LevelName", "");	
			} else{
	
				levelNameText.text =  "Level " + goalObject.currentWorld + " - " + goalObject.currentLevel;
			}
			
			goButton.gameObject.SetActive(false);
			funStuffButton.gameObject.SetActive(false);
			
			GameObject.Find("HUDCanvas/Logo").SetActive(false);
			GameObject.Find("HUDCanvas/FunLogo").SetActive(false);
			
			Animator anim = GameObject.Find("HUDCanvas").GetComponent<Animator>(); 
			anim.SetTrigger("startPanelAnimation");
		}
	}

	// Update is called once per frame
	void Update ()
	{
		//hide ctrl buttons on specific levels
		if (Application.loadedLevelName.Contains ("World0Level1") || 
				Application.loadedLevelName.Contains ("World0Level2")) {
			
			// In these two scenes the jumpback button is turned off and the rest of Update never
			// runs, so the energy counter is not updated there.
			if (GameObject.Find ("HUDCanvas/" + rabbit.goctrlName + 
					"/JumpbackButton")) {
				GameObject.Find ("HUDCanvas/" + 
						rabbit.goctrlName + "/JumpbackButton").SetActive (false);
								}

			return;
				}

		// Stops here while paused or slowed (timeScale below 1), or after the goal. Reaching the
		// goal also turns off the controls and the pause button for good, since showCtrlButtons is
		// never set back to true.
		if (!showCtrlButtons || ((
				rabbit && rabbit.hasReachedGoal) || Time.timeScale < 1)) {
			
			if (rabbit.hasReachedGoal) {
				
				showCtrlButtons = false;
				disablePauseButton ();
				
				ctrlButtons.gameObject.SetActive (false);
			}
			
			return;
		}

		if (Time.timeScale > 0.0f && !ctrlButtons.gameObject.activeSelf) {
			ctrlButtons.gameObject.SetActive (true);
				}
		
		
		if (rabbit) {
			int fillTimes;
			
			//jumpbackFill is a short cut to Backjump timer
			//rabbit.timeInAir is the LEVELS real backjump timer
			Text backJumpText = 
					GameObject.Find ("HUDCanvas/" + rabbit.goctrlName + "/JumpbackButton/JumpBackCounterTxt").GetComponent<Text> ();
			// The button stays disabled while less than one charge (25) is left, and is re-enabled
			// once the fill reaches it.
			if (jumpbackFill < JUMPBACKENERGY) {
				disableBackJumpButton ();
			} else {
				Button backJumpBtn = GameObject.Find ("HUDCanvas/" + rabbit.goctrlName + "/JumpbackButton").GetComponent<Button> ();
				
				if (!backJumpBtn.IsInteractable()) {
					backJumpAnimationFinished ();
				}
			}
			
			if (jumpbackFill < 100) {
				// Refills at 1.5 per second, capped at 100, so one charge of 25 takes about 16.7
				// seconds to regain.
				jumpbackFill += Time.deltaTime * 1.5f;
			} else {
				jumpbackFill = 100f;
			}
			
			fillTimes = (int)(jumpbackFill / JUMPBACKENERGY);	
			backJumpText.text = "";		
			for (int i = 0; i < fillTimes; i++) {
				backJumpText.text += "I";
			}
		}

	}

	public void disableBackJumpButton ()
	{
		Button backJumpBtn = GameObject.Find ("HUDCanvas/" + rabbit.goctrlName + "/JumpbackButton").GetComponent<Button> ();
		backJumpBtn.interactable = false;
		

	}

	public void backJumpAnimationFinished ()
	{
		
		Button backJumpBtn = GameObject.Find ("HUDCanvas/" + rabbit.goctrlName + "/JumpbackButton").GetComponent<Button> ();
		backJumpBtn.interactable = true;
	}

	public void enablePauseButton ()
	{
		pauseBtn.enabled = true;
		GameObject.Find ("PauseCanvas").GetComponent<Pause> ().enableGameStartButton ();
	}

	public void jumpBackNotify ()
	{
		// Spends a charge only when the jumpback button set the flag, and clears it so one click
		// is charged once.
		if (jumpbackClicked) {
			jumpbackClicked = false;
			jumpbackFill -= JUMPBACKENERGY;
		}
	}

	public void disablePauseButton ()
	{
		pauseBtn.enabled = false;
	}

	/// <summary>
	/// Hides the start panel, restores rabbit volume to 1 and starts the game, without waiting for
	/// any fun animation.
	/// </summary>
	public void startGameAfterDelay ()
	{
		panelLevelStart.SetActive (false);
		ctrlButtons.enabled = true;
		rabbit.GetComponent<AudioSource> ().volume = 1;
		rabbit.startGame ();
	}

	public void playStartSound ()
	{
		if (rabbit) {
			
			// Plays the start sound at the stored soundtrack volume (default 1);
			// startGameAfterDelay later resets it to 1.
			rabbit.GetComponent<AudioSource> ().volume = 
					PlayerPrefs.GetFloat ("SountrackVolume", 1);
			rabbit.GetComponent<AudioSource> ().PlayOneShot (
					rabbit.levelStartSound);
		}
	}
	
	IEnumerator startGameIfFunStaffFinished ()
	{
		Player rabbit = GameObject.Find ("rabbit").GetComponent<Player> ();
		// Polls every 0.1 seconds until the fun animation ends, then waits 1.5 seconds more before
		// enabling the controls.
		while (rabbit.emotions.isFunStuffAnimation()) {
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds (1.5f);
		
		ctrlButtons.enabled = true;
		rabbit.startGame ();
	}
	
	
 
}
