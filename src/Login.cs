/*
 * Manages the login canvas with its login, register and forgot-password panels and sends
 * credentials. login validates the fields, disables the buttons and calls LoginWWWRequest.
 * onLoginSuccess stores the returned q-id, closes the canvas and runs the optional callback passed
 * to showLogin. A stored q-id of "0" means logged out: needsLogin checks for it and logout writes
 * it back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Login : MonoBehaviour
{
	private GameObject loginCanvas;
	private string username;
	private string password;
	private InputField usernameField;
	private InputField passwordField;
	private Button loginBtn;
	private Button cancelBtn;
	private GameObject registerPanel;
	private GameObject loginPanel;
	private GameObject forgotPasswordPanel;
	private Text errorText;
	private BackEnd backEnd;
	private OnSuccessfulLogin onLoggedIn;
	private void Start()
	{
		this.loginCanvas = base.gameObject;
		this.usernameField = GameObject.Find("LoginCanvas/LoginPanel/LoginUsername").GetComponent<InputField>();
		this.passwordField = GameObject.Find("LoginCanvas/LoginPanel/LoginPassword").GetComponent<InputField>();
		this.errorText = GameObject.Find("LoginCanvas/LoginPanel/ErrorTxt").GetComponent<Text>();
		this.loginBtn = GameObject.Find("LoginCanvas/LoginPanel/LoginButton").GetComponent<Button>();
		this.cancelBtn = GameObject.Find("LoginCanvas/LoginPanel/CancelButton").GetComponent<Button>();
		this.registerPanel = GameObject.Find("LoginCanvas/RegisterPanel");
		this.forgotPasswordPanel = GameObject.Find("LoginCanvas/ForgotPasswordPanel");
		// Only the forgot-password panel is hidden at start; the register panel keeps its scene
		// state.
		this.forgotPasswordPanel.SetActive(false);
		this.loginPanel = GameObject.Find("LoginCanvas/LoginPanel");
		this.backEnd = base.GetComponent<BackEnd>();
	}
	private void Update()
	{
	}
	public IEnumerator LoadIMGFromWeb()
	{
		yield return null;
	}
	public void showRegister()
	{
		this.loginCanvas.SetActive(true);
		this.loginPanel.SetActive(false);
		this.registerPanel.SetActive(true);
	}
	public void showForgetPassword()
	{
		this.loginPanel.SetActive(false);
		this.forgotPasswordPanel.SetActive(true);
	}
	public void cancel()
	{
		// Resets to the layout in which the login panel shows the next time the canvas opens.
		this.loginCanvas.SetActive(false);
		this.forgotPasswordPanel.SetActive(false);
		this.registerPanel.SetActive(false);
		this.loginPanel.SetActive(true);
	}
	public void logout()
	{
		// "0" matches the default in needsLogin, so this reads as logged out. These key strings,
		// including their casing, must match the ones written in onLoginSuccess.
		PlayerPrefs.SetString("BackEnd_q-id", "0");
		PlayerPrefs.SetString("BackEnd_q-s", string.Empty);
		PlayerPrefs.SetString("Backend_username", string.Empty);
		this.toggleUserInput(true);
	}
	public void login()
	{
		this.loginCanvas.SetActive(true);
		// The buttons stay disabled until a request handler or a failed validation turns them back
		// on.
		this.toggleUserInput(false);
		this.errorText.text = string.Empty;
		this.username = this.usernameField.text;
		this.password = this.passwordField.text;
		if (this.validUserinput())
		{
			RequestFailed rqFailed = new RequestFailed(this.onLoginFailed);
			RequestSuccess rqSuccess = new RequestSuccess(this.onLoginSuccess);
			base.StartCoroutine(this.backEnd.LoginWWWRequest(this.username, this.password, rqFailed, rqSuccess));
		}
		else
		{
			this.toggleUserInput(true);
		}
	}
	private void toggleUserInput(bool onOff)
	{
		// Both enabled and interactable are switched.
		this.loginBtn.enabled = onOff;
		this.loginBtn.interactable = onOff;
		this.cancelBtn.enabled = onOff;
		this.cancelBtn.interactable = onOff;
	}
	private bool validUserinput()
	{
		// The username is checked before the password, and only the first empty field gets a
		// message. Whitespace counts as input.
		if (this.username.Length <= 0)
		{
			this.errorText.text = "Username is empty!";
			return false;
		}
		if (this.password.Length <= 0)
		{
			this.errorText.text = "Password is empty!";
			return false;
		}
		return true;
	}
	private void onLoginFailed(string result)
	{
		this.toggleUserInput(true);
		// The failure text from the back end is shown as is.
		this.errorText.text = result;
	}
	private void onChallengeSuccess(string result)
	{
		string qA = this.backEnd.getKeyValue(result, "q-a");
		// A reply without "q-a" leaves everything unchanged.
		if (qA.Length > 0)
		{
			RequestFailed rqFailed = new RequestFailed(this.onLoginFailed);
			RequestSuccess rqSuccess = new RequestSuccess(this.onResponseSuccess);
			string qL = this.backEnd.challenge(qA);
			Text registerErrorText = GameObject.Find("LoginCanvas/RegisterPanel/ErrorTxt").GetComponent<Text>();
			// The first line overwrites the text and the second appends to it.
			registerErrorText.text = "q-l: " + qL + "\n";
			registerErrorText.text = registerErrorText.text + "q-a: " + qA + "\n";
			base.StartCoroutine(this.backEnd.ResponseWWWRequest(qA, qL, rqFailed, rqSuccess));
		}
	}
	private void onResponseSuccess(string result)
	{
		string success = this.backEnd.getKeyValue(result, "success");
		if (success.Length > 0)
		{
			GameObject.Find("LoginCanvas/RegisterPanel/ErrorTxt").GetComponent<Text>().text += "Challenge-Response successfull";
		}
	}
	private void onLoginSuccess(string result)
	{
		this.toggleUserInput(true);
		string qId = this.backEnd.getKeyValue(result, "q-id");
		if (qId.Length > 0)
		{
			// q-s is cleared, and the username is taken from the field at the moment of success.
			PlayerPrefs.SetString("BackEnd_q-id", qId);
			PlayerPrefs.SetString("BackEnd_q-s", string.Empty);
			PlayerPrefs.SetString("Backend_username", this.usernameField.text);
			this.cancel();
			if (this.onLoggedIn != null)
			{
				this.onLoggedIn();
			}
		}
		else
		{
			this.errorText.text = "Login failed. ";
			// The back end's error code text is appended after "Login failed. ".
			string plainTextErrorCode = this.backEnd.getPlainTextErrorCode(result);
			this.errorText.text += plainTextErrorCode;
		}
	}
	public void showLogin(OnSuccessfulLogin loggedIn = null)
	{
		// The callback is stored even when already logged in, and it runs only after a later
		// successful login.
		this.onLoggedIn = loggedIn;
		if (this.needsLogin())
		{
			this.loginCanvas.SetActive(true);
			this.toggleUserInput(true);
		}
	}
	public bool needsLogin()
	{
		return PlayerPrefs.GetString("BackEnd_q-id", "0") == "0";
	}
}
