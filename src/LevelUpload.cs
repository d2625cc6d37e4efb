/*
 * Uploads the editor's saved level in two requests driven by the coroutine uploadLevel. It sends a
 * challenge first, then onChallengeSuccess sends the answer computed by backend.challenge along
 * with the level file, name and info. The handlers only set two flags; uploadLevel polls them each
 * frame while growing the hint's progress fill, then shows the outcome.
 */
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
		RequestFailed rf = new RequestFailed(this.backend.onChallengeFailed);
		RequestSuccess rs = new RequestSuccess(this.onChallengeSuccess);
		// Both flags are reset before each upload so that an earlier result is not mistaken for
		// this one.
		this.uploadChallengeResponse = false;
		this.errorUpload = false;
		yield return null;
		base.StartCoroutine(this.backend.ChallengeWWWRequest(rf, rs));
		timediff = 0f;
		// The fill grows by 0.001 per frame, so it reaches 0.5 after 500 frames and snaps to full
		// after about 981. The loop has no timeout and ends only when a handler sets the flag.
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
		string qA = this.backend.getKeyValue(result, "q-a");
		if (qA.Length > 0)
		{
			RequestFailed rqFailed = new RequestFailed(this.onUploadFailed);
			RequestSuccess rqSuccess = new RequestSuccess(this.onUploadSuccess);
			string qL = this.backend.challenge(qA);
			// The level comes from level.txt in persistentDataPath, and the name and info come
			// from the editor's input fields at this moment.
			StreamReader streamReader = new StreamReader(Application.persistentDataPath + "/level.txt");
			string level_data = streamReader.ReadToEnd();
			streamReader.Close();
			string levelName = GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel/LevelName").GetComponent<InputField>().text;
			string levelInfo = GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel/LevelInfo").GetComponent<InputField>().text;
			base.StartCoroutine(this.backend.LevelUploadWWWRequest(qA, qL, levelName, level_data, levelInfo, rqFailed, rqSuccess));
		}
		else
		{
			// A challenge reply without "q-a" counts as a failed upload.
			this.onUploadFailed(result);
		}
	}
	private void onUploadSuccess(string result)
	{
		string success = this.backend.getKeyValue(result, "success");
		// Any non-empty "success" value marks success. Both branches set the response flag so the
		// polling loop ends.
		if (success.Length > 0)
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
