using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpload : MonoBehaviour
{
	private bool uploadChallengeResponse;
	private bool errorUpload;
	private BackEnd backend;
	private void Start()
	{
		this.backend = base.GetComponent<BackEnd>();
	}
	public IEnumerator uploadLevel()
	{
		LevelEditorHint LEHint = GameObject.Find("LevelEditorHint").GetComponent<LevelEditorHint>();
		float timediff = 0f;
		float start = Time.realtimeSinceStartup;
		RequestFailed rf = new RequestFailed(this.backend.onChallengeFailed);
		RequestSuccess rs = new RequestSuccess(this.onChallengeSuccess);
		this.uploadChallengeResponse = false;
		this.errorUpload = false;
		yield return null;
		base.StartCoroutine(this.backend.ChallengeWWWRequest(rf, rs));
		timediff = 0f;
		while (!this.uploadChallengeResponse)
		{
			timediff += 0.001f;
			LEHint.progressActivityIndicator(timediff);
			yield return null;
		}
		if (!this.errorUpload)
		{
			LEHint.progressActivityIndicator(1f);
			LEHint.enableQuitButton();
			LEHint.showHintCustom("Upload complete!");
		}
		else
		{
			LEHint.enableQuitButton();
			LEHint.showHintCustom("Upload error!");
		}
	}
	private void onChallengeSuccess(string result)
	{
		string keyValue = this.backend.getKeyValue(result, "q-a");
		if (keyValue.Length > 0)
		{
			RequestFailed rqFailed = new RequestFailed(this.onUploadFailed);
			RequestSuccess rqSuccess = new RequestSuccess(this.onUploadSuccess);
			string qL = this.backend.challenge(keyValue);
			StreamReader streamReader = new StreamReader(Application.persistentDataPath + "/level.txt");
			string level_data = streamReader.ReadToEnd();
			streamReader.Close();
			string text = GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel/LevelName").GetComponent<InputField>().text;
			string text2 = GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel/LevelInfo").GetComponent<InputField>().text;
			base.StartCoroutine(this.backend.LevelUploadWWWRequest(keyValue, qL, text, level_data, text2, rqFailed, rqSuccess));
		}
		else
		{
			this.onUploadFailed(result);
		}
	}
	private void onUploadSuccess(string result)
	{
		string keyValue = this.backend.getKeyValue(result, "success");
		if (keyValue.Length > 0)
		{
			this.uploadChallengeResponse = true;
			this.errorUpload = false;
		}
		else
		{
			this.uploadChallengeResponse = true;
			this.errorUpload = true;
		}
	}
	public void onUploadFailed(string result)
	{
		this.uploadChallengeResponse = true;
		this.errorUpload = true;
	}
}
