/*
 * Shows soundOnIcon while the saved soundtrack volume is above zero or unset (it defaults to 1),
 * else soundOffIcon.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuGUI : MonoBehaviour {
	public bool showMenu;
	public AudioClip clickSound;

	public Sprite soundOnIcon;
	public Sprite soundOffIcon;
	public Image soundIcon;

	public void showSoundIconBasedOnVolume () {
		if (soundIcon) {
			soundIcon.sprite = PlayerPrefs.GetFloat("SountrackVolume", 1f) > 0 ? soundOnIcon : soundOffIcon;
		}
	}
}
