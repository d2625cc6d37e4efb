/*
 * Pops up a tutorial panel that pauses the game; two cards link to each other by object name.
 * Start wires the panel's first button to close it, restore time and re-enable the HUD pause
 * button. The second button closes it and force-shows the other card. showCard limits how often
 * each card appears through PlayerPrefs counters.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialCard : MonoBehaviour {
	public GameObject panel;

	void Start () {
		Button okButton = panel.GetComponentsInChildren<Button>()[0];
		Button nextButton = panel.GetComponentsInChildren<Button>()[1];

		okButton.onClick.AddListener(() => {
			panel.SetActive(false);
			Time.timeScale = 1f;
			GameObject.Find("HUDCanvas").GetComponent<HUD>().enablePauseButton();
		});
		nextButton.onClick.AddListener(() => {
			panel.SetActive(false);

			if(gameObject.name == "TutorialCard_AutoJumpback") GameObject.Find("TutorialCard_MissedStar").GetComponent<TutorialCard>().forceShowCard();
			else GameObject.Find("TutorialCard_AutoJumpback").GetComponent<TutorialCard>().forceShowCard();
		});

		panel.SetActive(false);
	}

	void Update () {
	
	}

	public void forceShowCard() {
		panel.SetActive(true);
		GameObject.Find("HUDCanvas").GetComponent<HUD>().disablePauseButton();
	}

	public void showCard() {
		Player debugPlayer = GameObject.Find("rabbit").GetComponent<Player>();
		// In DEBUG the panel is shown unconditionally, and the normal counted path below still
		// runs.
		if(debugPlayer.DEBUG) forceShowCard();

		if(gameObject.name == "TutorialCard_AutoJumpback") ShowAutoJumpBackCard();
		else ShowMissedStarCard();
	}

	private void ShowAutoJumpBackCard() {
		LevelGoal levelGoal = GameObject.Find("levelGoal").GetComponent<LevelGoal>();

		int showCount = 0;
		if(levelGoal.currentWorld == 1) {
			if(levelGoal.currentLevel == 1 || levelGoal.currentLevel == 2 || levelGoal.currentLevel == 4) {
				// The key is the name plus world and level, e.g. TutorialCard_AutoJumpbackW1L2,
				// allowing three showings per level.
				showCount = PlayerPrefs.GetInt(gameObject.name+"W"+levelGoal.currentWorld+"L"+levelGoal.currentLevel, 0);
				if(showCount >= 3) return;
				showCount++;
				PlayerPrefs.SetInt(gameObject.name+"W"+levelGoal.currentWorld+"L"+levelGoal.currentLevel, showCount);

				panel.SetActive(true);
				Time.timeScale = 0f;
				GameObject.Find("HUDCanvas").GetComponent<HUD>().disablePauseButton();
			}
		}
	}

	private void ShowMissedStarCard() {
		// A single flag keyed by name shows this card only once.
		if(PlayerPrefs.GetInt(gameObject.name) > 0) return;
		PlayerPrefs.SetInt(gameObject.name, 1);

		panel.SetActive(true);
		Time.timeScale = 0f;
		GameObject.Find("HUDCanvas").GetComponent<HUD>().disablePauseButton();
	}
}
