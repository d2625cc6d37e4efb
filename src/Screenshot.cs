/*
 * Shows a level's saved screenshot on a placeholder image. The file is named after this game
 * object, and Update polls for it every frame and loads it once into a reused texture. The child
 * buttons delete the file, and the take button also asks the ScreenshotTaker to write a new one.
 * generateSprite marks that the current file has been loaded, and clearing it lets the next file
 * be picked up.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;


public class Screenshot : MonoBehaviour {

	private Image screenshotPlace;

	private string screenshotName;

	// Use this for initialization
	void Start () 
	{
		// Create a Texture2D of dimensions 250x125
		texture = new Texture2D (250, 125, TextureFormat.ARGB32, false);

		// path for screenshots
		string path = Application.persistentDataPath + "/Screenshots/";

		// screenshot file name has same name as the game object
		screenshotName = path + this.gameObject.name + ".jpg";

		// find screenshot taker
		ST = GameObject.Find ("LevelEditorCanvas").GetComponent<ScreenshotTaker> ();

		// create path for screenshots if not exists
		if (!Directory.Exists (path)) {
			Directory.CreateDirectory (path);
		}

		// If several child Images match, the last one found becomes the placeholder.
		Image[] images = this.GetComponentsInChildren<Image> ();

		for (int i = 0; i < images.Length; ++i) {
			Image image = images [i];

			if (image.name.Contains ("PlaceHolderScreenShot")) {
				screenshotPlace = image;
			}
		}


		Button[] buttons = this.GetComponentsInChildren<Button> ();

		for (int i = 0; i < buttons.Length; ++i) {
			Button button = buttons [i];

			if (button.name.Contains ("BtnScreenshot")) {
				button.onClick.AddListener (delegate {
					// The flag is reset before deleting so that the replacement file written by
					// takeScreenshot is loaded on a later frame.
					this.generateSprite = false;
					File.Delete(screenshotName);
					ST.takeScreenshot (screenshotName);
				});
			}

			if (button.name.Contains ("BtnDeleteScreenshot")) {
				button.onClick.AddListener (delegate {
					this.generateSprite = false;
					File.Delete(screenshotName);
				});
			}
		}

	}

	// Update is called once per frame
	void Update () 
	{
		Sprite returnSprite = makeSpriteFromScreenshot (screenshotName);

		if (returnSprite) {
			screenshotPlace.overrideSprite = returnSprite;
		} else {
			// After a successful load the method returns null on later frames, so the placeholder
			// is cleared only when nothing was loaded and no file exists, as after a delete.
			if (!generateSprite && !File.Exists (screenshotName)) {
				screenshotPlace.overrideSprite = null;
			}
		}
	}


	Texture2D texture;
	ScreenshotTaker ST;
	bool generateSprite = false;

	Sprite makeSpriteFromScreenshot(string screenshot)
	{
		if (!generateSprite && File.Exists (screenshot)) {
			generateSprite = true;

			Sprite sprite;

			byte[] fileData = File.ReadAllBytes (screenshot);
			// LoadImage replaces the texture's contents and may change its size to that of the
			// decoded image.
			texture.LoadImage (fileData);

			texture.name = Path.GetFileNameWithoutExtension (screenshot);

			sprite = Sprite.Create(texture,new Rect(0,0, texture.width, texture.height),new Vector2(0.5f,0.5f));
			return sprite;
		}

		return null;
	}
		
}
