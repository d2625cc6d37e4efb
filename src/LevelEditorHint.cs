/*
 * Drives one hint panel in the level editor, which shows either the counts of missing stars and
 * goals or a custom message, with an optional progress fill and optional Continue and Cancel
 * buttons. Start looks up every child by its scene path, wires the close button to a reset that
 * hides all parts and empties the fill, and leaves everything hidden. Cancel and the Continue
 * handler both reuse that reset by invoking the close button's click event, so the hiding steps
 * live in one place. Start must have run before any public method, because they all use the
 * looked-up fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelEditorHint : MonoBehaviour
{
	private Image activityIndicator;
	private GameObject activityIndicatorFrame;
	private GameObject panel;
	private GameObject txtMissingElements;
	private GameObject txtCustom;
	private Button continueBtn;
	private Button cancelBtn;
	private Button quitBtn;
	private void Start()
	{
		// Paths must match the scene hierarchy exactly: Find returns null for a missing object,
		// and the GetComponent calls below then throw.
		this.activityIndicatorFrame = GameObject.Find("LevelEditorHint/HintPanel/ActivityIndicatorFrame");
		this.activityIndicator = GameObject.Find("LevelEditorHint/HintPanel/ActivityIndicatorFrame/ActivityIndicator").GetComponent<Image>();
		this.txtMissingElements = GameObject.Find("LevelEditorHint/HintPanel/TextMissingElements");
		this.txtCustom = GameObject.Find("LevelEditorHint/HintPanel/TextCustom");
		this.panel = GameObject.Find("LevelEditorHint/HintPanel");
		this.quitBtn = GameObject.Find("LevelEditorHint/HintPanel/BtnHideHint").GetComponent<Button>();
		this.continueBtn = GameObject.Find("LevelEditorHint/HintPanel/ContinueButton").GetComponent<Button>();
		this.cancelBtn = GameObject.Find("LevelEditorHint/HintPanel/CancelButton").GetComponent<Button>();
		this.quitBtn.onClick.AddListener(delegate()
		{
			this.activityIndicatorFrame.SetActive(false);
			this.activityIndicator.fillAmount = 0f;
			this.txtMissingElements.SetActive(false);
			this.txtCustom.SetActive(false);
			this.panel.SetActive(false);
			this.cancelBtn.gameObject.SetActive(false);
			this.continueBtn.gameObject.SetActive(false);
		});
		this.cancelBtn.onClick.AddListener(delegate()
		{
			this.quitBtn.onClick.Invoke();
		});
		this.txtMissingElements.SetActive(false);
		this.txtCustom.SetActive(false);
		this.activityIndicator.fillAmount = 0f;
		this.panel.SetActive(false);
		this.activityIndicatorFrame.SetActive(false);
		this.cancelBtn.gameObject.SetActive(false);
		this.continueBtn.gameObject.SetActive(false);
	}
	public bool isActive()
	{
		return this.panel.activeSelf;
	}
	public void progressActivityIndicator(float amount)
	{
		this.activityIndicatorFrame.SetActive(true);
		// Values above 0.98 snap to a full fill, so 0.985 is shown as 1.
		if (amount > 0.98f)
		{
			amount = 1f;
		}
		this.activityIndicator.fillAmount = amount;
	}
	public void showHintElements(int numStars, int numGoals)
	{
		this.panel.SetActive(true);
		this.txtMissingElements.SetActive(true);
		GameObject.Find("LevelEditorHint/HintPanel/TextMissingElements/TextNumberStars").GetComponent<Text>().text = numStars.ToString();
		GameObject.Find("LevelEditorHint/HintPanel/TextMissingElements/TextNumberGoals").GetComponent<Text>().text = numGoals.ToString();
	}
	public void showContinueCancelCustomDlg(string txt, onContinueDelegate del)
	{
		this.showHintCustom(txt);
		this.continueBtn.gameObject.SetActive(true);
		this.cancelBtn.gameObject.SetActive(true);
		// Old listeners are removed first so a Continue click runs only the latest delegate. With
		// a null delegate the button is still shown but has no listener, so clicking it does
		// nothing.
		this.continueBtn.onClick.RemoveAllListeners();
		if (del != null)
		{
			this.continueBtn.onClick.AddListener(delegate()
			{
				// The panel is hidden before del runs, so del may show the panel again and it
				// stays visible.
				this.quitBtn.onClick.Invoke();
				del();
			});
		}
	}
	public void showHintCustom(string txt)
	{
		this.txtCustom.SetActive(true);
		this.txtCustom.GetComponent<Text>().text = txt;
		this.panel.SetActive(true);
	}
	public void enableQuitButton()
	{
		this.quitBtn.gameObject.SetActive(true);
	}
	public void disableQuitButton()
	{
		this.quitBtn.gameObject.SetActive(false);
	}
	private void Update()
	{
	}
}
