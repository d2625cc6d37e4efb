/*
 * Lists uploaded levels from the back end and downloads the one clicked. The first Update sends a
 * single list request for range "1-1000". The success handler reads "count" and creates that many
 * buttons under this transform, filling their texts from numbered keys. A click requests that
 * level, and the download handler writes it to a file under the downloads folder, stores its names
 * in PlayerPrefs keyed by the file path, records the file for the editor and loads the
 * "levelEditor" scene.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LevelSearch : MonoBehaviour
{
	public GameObject levelSelectionButton;
	private BackEnd backend;
	private bool gotInstances;
	private void Start()
	{
		this.backend = base.GetComponent<BackEnd>();
	}
	private void onAllNewLevelsSuccess(string result)
	{
		string count = this.backend.getKeyValue(result, "count");
		// An empty count builds no buttons.
		if (count.Length > 0)
		{
			int levelCount = int.Parse(count);
			for (int i = 1; i <= levelCount; i++)
			{
				// id is a per-iteration copy, so each click handler keeps its own number instead
				// of sharing the loop variable.
				int id = i;
				GameObject button = UnityEngine.Object.Instantiate(this.levelSelectionButton, base.transform.position, Quaternion.identity);
				Vector3 position = button.transform.position;
				button.transform.SetParent(base.transform);
				// Buttons step down 120 in world y from 530, so the third one lands at 290.
				position.y = 650 - i * 120;
				button.transform.localScale = new Vector3(1f, 1f, 1f);
				button.transform.position = position;
				button.GetComponent<Button>().onClick.AddListener(delegate()
				{
					this.downloadLevel(this.getKey(result, id, "level-id"));
				});
				foreach (Text text in button.GetComponentsInChildren<Text>())
				{
					if (text.name == "LevelCreatorTxt")
					{
						text.text = this.getKey(result, i, "level-creator-name");
					}
					if (text.name == "LevelNameTxt")
					{
						text.text = this.getKey(result, i, "level-name");
					}
					if (text.name == "LevelInfoTxt")
					{
						text.text = this.getKey(result, i, "level-info");
					}
				}
			}
		}
	}
	private void onAllNewLevelsFailed(string result)
	{
	}
	private void onLevelDownloadSuccess(string result)
	{
		string levelData = this.backend.getKeyValue(result, "level-data");
		if (levelData.Length > 0)
		{
			string levelID = this.backend.getKeyValue(result, "level-id");
			string folder = Application.persistentDataPath + "/downloads/";
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			// The resolved file path must stay inside the downloads folder. An id whose path
			// resolves elsewhere, for example through "..", is sent to the failure handler instead
			// of being written.
			if (!LevelSearch.isInsideFolder(folder + "level_" + levelID + ".txt", folder))
			{
				this.onLevelDownloadFailed(result);
				return;
			}
			// Real CRLF pairs are dropped first, then literal backslash-r backslash-n sequences
			// become real line breaks, so only the escaped breaks survive.
			string levelText = levelData.Replace("\r\n", string.Empty);
			levelText = levelText.Replace("\\r\\n", "\r\n");
			StreamWriter streamWriter = new StreamWriter(folder + "level_" + levelID + ".txt");
			Debug.Log(levelText);
			streamWriter.WriteLine(levelText);
			streamWriter.Close();
			// These keys start with the full file path, so each downloaded level keeps its own
			// creator, name and info.
			PlayerPrefs.SetString(folder + "level_" + levelID + ".txtCreatorName", this.backend.getKeyValue(result, "level-creator-name"));
			PlayerPrefs.SetString(folder + "level_" + levelID + ".txtLevelName", this.backend.getKeyValue(result, "level-name"));
			PlayerPrefs.SetString(folder + "level_" + levelID + ".txtLevelInfo", this.backend.getKeyValue(result, "level-info"));
			PlayerPrefs.SetString("LevelEditorLoadLevel", folder + "level_" + levelID + ".txt");
			Application.LoadLevel("levelEditor");
		}
	}
	private void onLevelDownloadFailed(string result)
	{
		this.backend.disableLoadingIndicator();
	}
	/// <summary>
	/// A trailing separator is appended so that a sibling such as ".../downloads2/x" does not pass
	/// the ordinal prefix test.
	/// </summary>
	private static bool isInsideFolder(string path, string folder)
	{
		string fullPath = Path.GetFullPath(path);
		string fullFolder = Path.GetFullPath(folder);
		if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			fullFolder += Path.DirectorySeparatorChar;
		}
		return fullPath.StartsWith(fullFolder, StringComparison.Ordinal);
	}
	private void downloadLevel(string levelID)
	{
		RequestFailed rqFailed = new RequestFailed(this.onLevelDownloadFailed);
		RequestSuccess rqSuccess = new RequestSuccess(this.onLevelDownloadSuccess);
		base.StartCoroutine(this.backend.DownloadLevelWWWRequest(levelID, rqFailed, rqSuccess));
	}
	private string getKey(string result, int n, string s)
	{
		// Keys take the form "<n>-<name>", so n 2 with "level-id" reads "2-level-id".
		return this.backend.getKeyValue(result, n.ToString() + "-" + s);
	}
	private void Update()
	{
		if (!this.gotInstances)
		{
			// The flag is set before the request so that the list is requested only once, on the
			// first frame after Start has fetched the backend.
			this.gotInstances = true;
			RequestFailed rqFailed = new RequestFailed(this.onAllNewLevelsFailed);
			RequestSuccess rqSuccess = new RequestSuccess(this.onAllNewLevelsSuccess);
			base.StartCoroutine(this.backend.AllNewLevelsWWWRequest(rqFailed, rqSuccess, "1-1000"));
		}
	}
}
