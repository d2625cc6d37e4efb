/*
 * Runs the end-of-level scoreboard. Start wires its buttons to a coroutine that plays a click and
 * then loads a scene, and Update fills in the time and the verdict once the rabbit has reached the
 * goal. The star sequence is driven by calls on the animator: StarAnimations reads the star count,
 * each EffectStar call plays a burst and advances starAnimCount, NextAnimation triggers the next
 * star or the wife's face, and wifeFace shows the matching face, sound and result text.
 * DisableAlleButtons and EnableExternalLevelButtons switch between the two button panels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreboardMenu : MonoBehaviour
{
	// Audio section
	public AudioClip clickSound;
	public AudioClip[] letsSeeSounds;
	public AudioClip[] sounds3Stars;
	public AudioClip[] sounds2Stars;
	public AudioClip[] sounds1Stars;
	public AudioClip[] sounds0Stars;
	public AudioClip plopSound;
	public AudioClip starRainSound;

	/// <summary>
	/// Number of star bursts already played; NextAnimation compares it with collectedStars to pick
	/// the next trigger.
	/// </summary>
	private int starAnimCount;
	/// <summary>
	/// Filled from the animator's "collectedStars" integer in StarAnimations, not from the rabbit.
	/// </summary>
	private int collectedStars = 0;
	private Animator anim;
	private Player rabbit;
    private Text resultText;

	private GameObject buttonPanel;
	private GameObject buttonPlayPanel;

    void Start ()
    {
		anim = GetComponent<Animator>();
		rabbit = GameObject.Find ("rabbit").GetComponent<Player> ();
		buttonPanel = GameObject.Find ("ScoreboardPanel/ButtonPanel");
		buttonPlayPanel = GameObject.Find ("ScoreboardPanel/ButtonPlayPanel");

		// The play panel exists only in some scenes; its Repeat and Back buttons are wired here
		// and the panel stays hidden until EnableExternalLevelButtons shows it.
		if (buttonPlayPanel) {
			// register buttons
			GameObject go = GameObject.Find ("ScoreboardPanel/ButtonPlayPanel/RepeatButton");
			if (go) {
				Button buttonReplay = go.GetComponent<Button> ();
				buttonReplay.onClick.AddListener (delegate{
					StartCoroutine(PlaySoundAneLoadLevel(1));
				});
			}

			go = GameObject.Find ("ScoreboardPanel/ButtonPlayPanel/BackButton");
			if (go) {
				Button buttonBacktoMainMenu = go.GetComponent<Button> ();
				buttonBacktoMainMenu.onClick.AddListener (delegate{
					StartCoroutine(PlaySoundAneLoadLevel(4));
				});
			}

			buttonPlayPanel.SetActive (false);
		}


        resultText = GameObject.Find("ScoreboardPanel/ResultText").GetComponent<Text>();

		// register buttons
		GameObject panelButton = GameObject.Find ("ScoreboardPanel/ButtonPanel/RepeatButton");
		if (panelButton) {
			Button buttonReplay = panelButton.GetComponent<Button> ();
			buttonReplay.onClick.AddListener (delegate{
				StartCoroutine(PlaySoundAneLoadLevel(1));
			});
		}


		panelButton = GameObject.Find ("ScoreboardPanel/ButtonPanel/NextLevelButton");
		if (panelButton) {
			Button buttonNextLevel = panelButton.GetComponent<Button> ();
			buttonNextLevel.onClick.AddListener (delegate{
				StartCoroutine(PlaySoundAneLoadLevel(2));
			});
		}

		panelButton = GameObject.Find ("ScoreboardPanel/ButtonPanel/LevelSelectButton");
		if (panelButton) {
			Button buttonLevelSelect = panelButton.GetComponent<Button> ();
			buttonLevelSelect.onClick.AddListener (delegate{
				StartCoroutine(PlaySoundAneLoadLevel(3));
			});
		}

        // Deactivate result text
        resultText.enabled = false;
    }

	/// <summary>
	/// Mode 1 reloads the current level, 2 loads the next one, 3 the level selector and 4 a scene
	/// by name; any other mode only plays the click. Waiting for the click clip's length lets the
	/// sound finish before the scene changes.
	/// </summary>
	IEnumerator PlaySoundAneLoadLevel(int levelLoadMode){
		GetComponent<AudioSource> ().PlayOneShot (clickSound);

		yield return new WaitForSeconds (clickSound.length);

		LevelGoal levelGoal = GameObject.Find ("levelGoal").GetComponent<LevelGoal> ();
		switch(levelLoadMode)
		{
			case 1:
				levelGoal.LoadCurrentLevel ();

				break;
			case 2:
				levelGoal.LoadNextLevel ();

				break;
			case 3:
				levelGoal.LoadLevelSelector ();

				break;
			case 4:
				Application.LoadLevel ("mainMenuOLD");

				break;
		}       
	}


    void Update ()
    {
		// Runs on every frame after the goal is reached, rewriting the same texts each time.
		if (rabbit.hasReachedGoal) {
			
			Text txt = GameObject.Find ("ScoreboardPanel/Time").GetComponent<Text> ();

			// Example: levelRunTime 125.7 gives minutes 2 and seconds 5, shown as "2:05".
			int minutes = Mathf.FloorToInt(rabbit.levelRunTime / 60F);
			int seconds = Mathf.FloorToInt(rabbit.levelRunTime - minutes * 60);

			string niceTime = string.Format("{0:0}:{1:00}", minutes, seconds);
			txt.text = niceTime;

			switch (rabbit.getCollectedStars ()) {
				case 0: resultText.text = "fail, no stars!"; break;
				case 1: resultText.text = "not so good!"; break;
				case 2: resultText.text = "very good!"; break;
				case 3: resultText.text = "super good!"; break;
			}

			// deactivate next button if no star is collected
			if (rabbit.getCollectedStars () == 0 && GameObject.Find ("ScoreboardPanel/ButtonPanel")) {
				Button buttonNextLevel = GameObject.Find ("ScoreboardPanel/ButtonPanel/NextLevelButton").GetComponent<Button> ();
				buttonNextLevel.enabled = false;
				buttonNextLevel.image.enabled = false;			
			}

		}
    }

	public void DisableAlleButtons(){
		if (buttonPlayPanel) {
			buttonPlayPanel.SetActive (false);
		}

		if (buttonPanel) {
			buttonPanel.SetActive (false);
		}
	}

	public void EnableExternalLevelButtons(){
		if (buttonPlayPanel) {
			buttonPlayPanel.SetActive (true);
		}

		if (buttonPanel) {
			buttonPanel.SetActive (false);
		}

	}



    /// <summary>
    /// The left, middle and right variants differ only in the particle object they play; each one
    /// increments starAnimCount so that NextAnimation moves on to the following star.
    /// </summary>
    public void EffectStarLeft()
    {
		// Play Sound
		GetComponent<AudioSource>().PlayOneShot(plopSound);

		// load particle system and play it
		GameObject EffectStar = GameObject.Find("ParticleCanvas/EffectStar1");
		ParticleSystem ps = EffectStar.GetComponent<ParticleSystem>();
        ps.Play();
		starAnimCount++;
    }

	public void EffectStarMiddle()
	{
		// Play Sound
		GetComponent<AudioSource>().PlayOneShot(plopSound);

		// load particle system and play it
		GameObject EffectStar = GameObject.Find("ParticleCanvas/EffectStar2");
		ParticleSystem ps = EffectStar.GetComponent<ParticleSystem>();
		ps.Play();
		starAnimCount++;
	}

	public void EffectStarRight()
	{
		// Play Sound
		GetComponent<AudioSource>().PlayOneShot(plopSound);

		// load particle system and play it
		GameObject EffectStar = GameObject.Find("ParticleCanvas/EffectStar3");
		ParticleSystem ps = EffectStar.GetComponent<ParticleSystem>();
		ps.Play();
		starAnimCount++;
	}

    public void EffectWife()
    {
		// load particle system and play it
		GameObject EffectWife = GameObject.Find("ParticleCanvas/EffectWife");
		ParticleSystem ps = EffectWife.GetComponent<ParticleSystem>();
		ps.Play();

		// Play Sound
		GetComponent<AudioSource>().PlayOneShot(starRainSound);
    }

	public void NextAnimation()
    {
		// Example: with 2 collected stars, after the first burst the count is 1 and "star2" fires;
		// after the second burst the count is 2 and "wifeFace" fires.
		if (collectedStars > starAnimCount) {
			// star
			anim.SetTrigger("star" + (starAnimCount + 1) );
		} else{
			// wife cheering
			anim.SetTrigger("wifeFace");
		}		
    }

	public void wifeFace()
    {
		AudioClip []sounds = null;

		// Both the sound pool and the face image are chosen by collectedStars, which is expected
		// to be 0 to 3.
		switch (collectedStars) {
			case 0: sounds = sounds0Stars; break;
			case 1: sounds = sounds1Stars; break;
			case 2: sounds = sounds2Stars; break;
			case 3: sounds = sounds3Stars; break;
		}

		// Random sound from sound pool
		int index = UnityEngine.Random.Range(0, sounds.Length);

        // find the right image to activate  
		string wifeFace = string.Empty; 
		switch (collectedStars) {
			case 0: wifeFace = "angry"; break;
			case 1: wifeFace = "soso"; break;
			case 2: wifeFace = "smiling"; break;
			case 3: wifeFace = "laughing"; break;
		}

        // set active true
		GameObject go = GameObject.Find("WifePanel/" + wifeFace);
		Image img = go.GetComponent<Image>();
        img.enabled = true;

		// Play Sound
		GetComponent<AudioSource>().PlayOneShot (sounds[index]);

        // activate small text
        resultText.enabled = true;
    }

	public void PlaySlideInSound()
	{
		// Picks one clip at random from the pool; the pool must not be empty.
		int index = UnityEngine.Random.Range(0, letsSeeSounds.Length);
		GetComponent<AudioSource>().PlayOneShot (letsSeeSounds[index]);
	}

	public void StarAnimations()
	{
		// Starts the star sequence, and zero stars skip straight to the face.
		collectedStars = anim.GetInteger("collectedStars");

		if (collectedStars > 0) {
			// star
			anim.SetTrigger("star1");
		} else{
			// wife cheering
			anim.SetTrigger("wifeFace");
		}
	}


}
