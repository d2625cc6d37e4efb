using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Login, upload, browse and download against the stand-in server, started by each test on a free port.
public class OnlineTests : GameTest
{
	static readonly HttpClient http = new HttpClient();
	readonly string url = FreeAddress();
	readonly GameServer.Server server;

	// A level file as the editor writes it: three stars on the way and the goal ahead of the rabbit.
	const string LevelData = "1;0;0\nstar;55;0;1;0;0;0;1;1\nstar;58;0;1;0;0;0;1;1\nstar;61;0;1;0;0;0;1;1\nlevelGoal;71;0;0;0;0;0;1;1\n";
	const string Menu = "click LevelEditorCanvas/ItemButtons/LEMenuButton";

	public OnlineTests()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
		server = new GameServer.Server(new Uri(url).Port);
		server.Start();
		// No script registers a user: the server does it, as setup.
		Post("register", "username", "bob", "password", "pw", "email", "bob@example.org");
	}

	public override void Dispose()
	{
		server.Stop();
		base.Dispose();
	}

	public static string FreeAddress()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return "http://127.0.0.1:" + port + "/";
	}

	// A request straight to the server (setup, or a look at what it holds); the answer's fields.
	Dictionary<string, string> Post(string request, params string[] fields)
	{
		var form = new List<KeyValuePair<string, string>>();
		for (int i = 0; i < fields.Length; i += 2) form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
		string text = http.PostAsync(url + request, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
		return JsonDocument.Parse(text).RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetString());
	}

	void Share(string name, string info)
	{
		string id = Post("login", "username", "bob", "password", "pw")["q-id"];
		Post("upload", "q-a", Post("challenge")["q-a"], "q-l", "", "q-id", id, "level-name", name, "level-data", LevelData, "level-info", info);
	}

	void LogIn(string user = "bob", string password = "pw")
	{
		Run("load mainMenu", "frames 2");
		if (user != "") Run("type LoginCanvas/LoginPanel/LoginUsername " + user);
		if (password != "") Run("type LoginCanvas/LoginPanel/LoginPassword " + password);
		Run("click LoginCanvas/LoginPanel/LoginButton", "frames 2");
	}

	static string Text(GameObject entry, string child) { return entry.transform.Find(child).GetComponent<Text>().text; }

	[Fact]
	public void LoginKeepsTheIdAndClosesTheCanvas()
	{
		LogIn();
		Assert.Equal(Post("login", "username", "bob", "password", "pw")["q-id"], PlayerPrefs.GetString("BackEnd_q-id"));
		Assert.Equal("bob", PlayerPrefs.GetString("Backend_username"));
		Assert.Equal("", PlayerPrefs.GetString("BackEnd_q-s"));
		Assert.False(Obj("LoginCanvas").activeSelf);
		NoErrors();
	}

	// An empty field is refused before sending: the server would answer "Parameters missing".
	[Theory]
	[InlineData("", "pw", "Username is empty!")]
	[InlineData("bob", "", "Password is empty!")]
	[InlineData("bob", "wrong", "Login failed. Access denied")]
	[InlineData("alice", "pw", "Login failed. Username incorrect.")]
	public void RefusedLoginSaysWhy(string user, string password, string error)
	{
		LogIn(user, password);
		Assert.Equal(error, Get<Text>("LoginCanvas/LoginPanel/ErrorTxt").text);
		Assert.Equal("0", PlayerPrefs.GetString("BackEnd_q-id", "0"));
		Assert.True(Obj("LoginCanvas").activeSelf);
		Assert.True(Get<Button>("LoginCanvas/LoginPanel/LoginButton").IsInteractable());
	}

	[Fact]
	public void LogoutForgetsTheUser()
	{
		LogIn();
		Run("click LogoutButton");
		Assert.Equal("0", PlayerPrefs.GetString("BackEnd_q-id"));
		Assert.Equal("", PlayerPrefs.GetString("Backend_username"));
		NoErrors();
	}

	// Login.Start hides only the forgot panel; a cancel hides the register panel too.
	[Fact]
	public void ForgotAndRegisterPanelsOpenAndCancel()
	{
		Run("load mainMenu", "frames 2", "click LoginCanvas/LoginPanel/ForgotPasswordButton");
		Assert.True(Obj("LoginCanvas/ForgotPasswordPanel").activeSelf);
		Assert.False(Obj("LoginCanvas/LoginPanel").activeSelf);
		Run("click LoginCanvas/ForgotPasswordPanel/CancelButton");
		Assert.False(Obj("LoginCanvas").activeSelf);
		Assert.False(Obj("LoginCanvas/ForgotPasswordPanel").activeSelf);

		Run("call LoginCanvas Login showLogin");
		Assert.True(Obj("LoginCanvas/LoginPanel").activeSelf);
		Assert.False(Obj("LoginCanvas/RegisterPanel").activeSelf);
		Run("click LoginCanvas/LoginPanel/RegisterButton");
		Assert.True(Obj("LoginCanvas/RegisterPanel").activeSelf);
		Assert.False(Obj("LoginCanvas/LoginPanel").activeSelf);
		Run("click LoginCanvas/RegisterPanel/CancelButton");
		Assert.False(Obj("LoginCanvas").activeSelf);
		Assert.False(Obj("LoginCanvas/RegisterPanel").activeSelf);
		Assert.True(Obj("LoginCanvas/LoginPanel").activeSelf);
		NoErrors();
	}

	// Places stars in the editor, names the level, test-runs it (which saves level.txt), stops, opens the menu.
	void EditLevel(int stars)
	{
		Run("load levelEditor", "frames 2", "click LevelEditorCanvas/ItemButtons/SpecialsButton");
		for (int i = 0; i < stars; i++) Run("click SpecialsItems/StarButton");
		Run(Menu, "type BackPanel/LevelName Hilly", "type BackPanel/LevelInfo fun level",
			"click LESubMenus/RunLEButton", "frames 2", Menu, "frames 2", Menu);
	}

	[Fact]
	public void UploadFromTheEditor()
	{
		LogIn();
		EditLevel(3);
		Run("click LESubMenus/SubmitButton", "frames 10");
		Assert.Equal("Upload complete!", Get<Text>("LevelEditorHint/HintPanel/TextCustom").text);
		Dictionary<string, string> level = Post("download", "level-id", "1");
		Assert.Equal("Hilly", level["level-name"]);
		Assert.Equal("fun level", level["level-info"]);
		Assert.Equal("bob", level["level-creator-name"]);
		string file = File.ReadAllText(Path.Combine(dataPath, "level.txt"));
		Assert.Equal(3, file.Split("\nstar(Clone);").Length - 1);
		Assert.Equal(file.Replace("\n", "\r\n"), level["level-data"]);
		NoErrors();
	}

	// The challenge fails: the server is gone, or its answer holds no q-a.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void UploadWhoseChallengeFailsEndsOnTheError(bool serverGone)
	{
		LogIn();
		EditLevel(3);
		if (serverGone) server.Stop();
		else Run("set LevelEditorCanvas BackEnd serverURL " + url + "nothing/");
		Run("click LESubMenus/SubmitButton", "frames 10");
		Assert.Equal("Upload error!", Get<Text>("LevelEditorHint/HintPanel/TextCustom").text);
		Assert.True(Obj("LevelEditorHint/HintPanel/BtnHideHint").activeSelf);
		NoErrors();
	}

	[Fact]
	public void UploadWithFewerThanThreeStarsSaysWhatIsMissing()
	{
		LogIn();
		EditLevel(2);
		Run("click LESubMenus/SubmitButton", "frames 10");
		Assert.True(Obj("LevelEditorHint/HintPanel/TextMissingElements").activeSelf);
		Assert.Equal("2", Get<Text>("TextMissingElements/TextNumberStars").text);
		Assert.Equal("0", Post("levels", "range", "1-1000")["count"]);
		NoErrors();
	}

	[Fact]
	public void BrowserListsTheSharedLevels()
	{
		Share("Hilly", "fun level");
		Run("load mainMenu", "frames 2");
		GameObject entry = Assert.Single(Engine.FindAll("LevelList/LevelSelectionButton(Clone)"));
		Assert.Equal("bob", Text(entry, "LevelCreatorTxt"));
		Assert.Equal("Hilly", Text(entry, "LevelNameTxt"));
		Assert.Equal("fun level", Text(entry, "LevelInfoTxt"));
		NoErrors();
	}

	// "1-level-name" is also part of "11-level-name": the first field that holds the key wins.
	[Fact]
	public void EachOfElevenEntriesShowsItsOwnLevel()
	{
		for (int i = 1; i <= 11; i++) Share("Level " + i, "info " + i);
		Run("load mainMenu", "frames 2");
		Assert.Equal(Enumerable.Range(1, 11).Select(i => "Level " + i),
			Engine.FindAll("LevelSelectionButton(Clone)").Select(e => Text(e, "LevelNameTxt")));
	}

	[Fact]
	public void DownloadAndPlayASharedLevel()
	{
		Share("Hilly", "fun level");
		Run("load mainMenu", "frames 2", "click LevelList/LevelSelectionButton(Clone)", "frames 3");
		Assert.Equal(LevelData.Split('\n'), File.ReadAllLines(Path.Combine(dataPath, "downloads", "level_1.txt")));
		Assert.Equal("levelEditor", Application.loadedLevelName);
		Assert.False(Rabbit.isLevelEditorMode);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Level Hilly", Get<Text>("HUDCanvas/LevelStartPanel/TextLevelName").text);

		Run("click HUDCanvas/GoButton", "seconds 6");
		Assert.True(Printed("animator ScoreboardCanvas: slideIN"));
		Assert.Equal("super good!", Get<Text>("ScoreboardPanel/ResultText").text);

		Run("click ButtonPlayPanel/RepeatButton", "seconds 0.3");
		Assert.Equal(50f, Obj("rabbit").transform.position.x, 1);
		Assert.False(Rabbit.isLevelEditorMode);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("star").Length);
		NoErrors();
	}
}
