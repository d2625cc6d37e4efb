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
		string keyValue = this.backend.getKeyValue(result, "count");
		if (keyValue.Length > 0)
		{
			int num = int.Parse(keyValue);
			for (int i = 1; i <= num; i++)
			{
				int id = i;
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.levelSelectionButton, base.transform.position, Quaternion.identity);
				Vector3 vector = new Vector3(1f, 1f, 1f);
				Vector3 position = gameObject.transform.position;
				gameObject.transform.SetParent(base.transform);
				position.y = 650 - i * 120;
				gameObject.transform.localScale = vector;
				gameObject.transform.position = position;
				gameObject.GetComponent<Button>().onClick.AddListener(delegate()
				{
					this.downloadLevel(this.getKey(result, id, "level-id"));
				});
				Text[] componentsInChildren = gameObject.GetComponentsInChildren<Text>();
				Text[] array = componentsInChildren;
				for (int j = 0; j < array.Length; j++)
				{
					Text text = array[j];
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
		string keyValue = this.backend.getKeyValue(result, "level-data");
		if (keyValue.Length > 0)
		{
			string keyValue2 = this.backend.getKeyValue(result, "level-id");
			string text = Application.persistentDataPath + "/downloads/";
			if (!Directory.Exists(text))
			{
				Directory.CreateDirectory(text);
			}
			if (!LevelSearch.isInsideFolder(text + "level_" + keyValue2 + ".txt", text))
			{
				this.onLevelDownloadFailed(result);
				return;
			}
			string oldValue = "\r\n";
			string text2 = keyValue.Replace(oldValue, string.Empty);
			text2 = text2.Replace("\\r\\n", "\r\n");
			StreamWriter streamWriter = new StreamWriter(text + "level_" + keyValue2 + ".txt");
			Debug.Log(text2);
			streamWriter.WriteLine(text2);
			streamWriter.Close();
			PlayerPrefs.SetString(text + "level_" + keyValue2 + ".txtCreatorName", this.backend.getKeyValue(result, "level-creator-name"));
			PlayerPrefs.SetString(text + "level_" + keyValue2 + ".txtLevelName", this.backend.getKeyValue(result, "level-name"));
			PlayerPrefs.SetString(text + "level_" + keyValue2 + ".txtLevelInfo", this.backend.getKeyValue(result, "level-info"));
			PlayerPrefs.SetString("LevelEditorLoadLevel", text + "level_" + keyValue2 + ".txt");
			Application.LoadLevel("levelEditor");
		}
	}
	private void onLevelDownloadFailed(string result)
	{
		this.backend.disableLoadingIndicator();
	}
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
		string text = n.ToString() + "-" + s;
		string keyValue = this.backend.getKeyValue(result, text);
		return keyValue;
	}
	private void Update()
	{
		if (!this.gotInstances)
		{
			this.gotInstances = true;
			RequestFailed rqFailed = new RequestFailed(this.onAllNewLevelsFailed);
			RequestSuccess rqSuccess = new RequestSuccess(this.onAllNewLevelsSuccess);
			base.StartCoroutine(this.backend.AllNewLevelsWWWRequest(rqFailed, rqSuccess, "1-1000"));
		}
	}
}
