using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu's content pages and settings, and the cutscene, through the host's commands.
public class MenuTests : GameTest
{
	public MenuTests()
	{
		// No server listens there: the level browser's request fails at once and adds nothing.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", OnlineTests.FreeAddress());
	}

	static readonly string[] Pages = { "AllLevelsCanvas", "CreditsCanvas", "SettingsCanvas", "SocialMediaCanvas", "MainCanvas", "ExtrasCanvas" };

	static void OnlyPageShown(string page, float scroll)
	{
		foreach (string p in Pages) Assert.True(Obj(p).activeSelf == (p == page), p);
		Assert.Same(Obj(page).transform, Get<ScrollRect>("ScrollView").content);
		Assert.True(Obj("ScrollableContentCanvas/Scrollbar").activeSelf);
		Assert.Equal(scroll, Get<Scrollbar>("ScrollableContentCanvas/Scrollbar").value);
	}

	[Fact]
	public void ContentPagesShowOneAtATime()
	{
		Run("load mainMenu", "frames 1");
		OnlyPageShown("AllLevelsCanvas", 0);
		foreach ((string show, string page) in new[] { ("showCredits", "CreditsCanvas"), ("showSettings", "SettingsCanvas"),
				("showSocialMedia", "SocialMediaCanvas"), ("showLevelSelector", "MainCanvas"), ("showExtras", "ExtrasCanvas") }) {
			Run("call ScrollableContentCanvas ContentPage " + show);
			OnlyPageShown(page, 1);
		}
		Run("call ScrollableContentCanvas ContentPage showAllLevels");
		OnlyPageShown("AllLevelsCanvas", 0);
		NoErrors();
	}

	// The settings page: what its slider and toggles' bindings call.
	void OpenSettings() { Run("load mainMenu", "frames 1", "call ScrollableContentCanvas ContentPage showSettings"); }

	[Fact]
	public void VolumeIsSavedAndSetOnTheMusic()
	{
		OpenSettings();
		Run("set LEButtonSizeSlider Slider value 0", "call Settings SettingsMenu SoundTrackVolumenChanged");
		Assert.Equal(0f, PlayerPrefs.GetFloat("SountrackVolume", 1));
		Assert.Equal(0f, Get<AudioSource>("CameraA").volume);

		Run("load mainMenu", "frames 1");
		Assert.Equal(0f, Get<AudioSource>("CameraA").volume);
		Assert.Same(Get<MenuGUI>("Main Camera").soundOffIcon, Get<Image>("SoundIcon").sprite);
		NoErrors();
	}

	[Fact]
	public void ControlSideIsSavedAndTheTogglesShowIt()
	{
		OpenSettings();
		Assert.True(Get<Toggle>("ToggleRightHander").isOn);
		Assert.False(Get<Toggle>("ToggleLeftHander").isOn);
		Run("call Settings SettingsMenu SetGameControlSide 0", "frames 1");
		Assert.Equal(0, PlayerPrefs.GetInt("GameControlSide", 1));
		Assert.True(Printed("sound Settings: click"));

		Run("load mainMenu", "frames 1");
		Assert.True(Get<Toggle>("ToggleLeftHander").isOn);
		Assert.False(Get<Toggle>("ToggleRightHander").isOn);
		NoErrors();
	}

	// Needs SettingsMenu.Start to find ButtonSizeTestButton.
	[Fact]
	public void EditorButtonSizeScalesTheTestButtonAndTheEditor()
	{
		OpenSettings();
		Run("set LEButtonSizeSlider Slider value 0", "call Settings SettingsMenu leButtonSizeSliderChanged");
		NoErrors();
		Assert.Equal(0.15f, Obj("ButtonSizeTestButton").transform.localScale.x, 3);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("LEButtonSize", 1));

		Run("load levelEditor", "frames 1");
		Assert.Equal(0.25f, Obj("LevelEditorCanvas/ItemButtons").transform.localScale.x, 3);
	}

	[Fact]
	public void GreenSkyThemeIsSavedAndShown()
	{
		OpenSettings();
		Run("call Settings SettingsMenu SetGreenSkyBG", "frames 1");
		Assert.Equal(2, PlayerPrefs.GetInt("BackGroundTheme"));
		// The menu's sky shows the second material of the theme's list.
		Assert.Same(Get<RandomSky>("randomSky").materials_skygreen[1], Get<MeshRenderer>("randomSky").material);
		Assert.True(Printed("sound Settings: click"));
		NoErrors();
	}

	[Fact]
	public void CutsceneButtonLoadsTheFirstLevelAfterTheClick()
	{
		Run("load cutscene", "frames 1", "click Canvas/Button", "frames 1");
		Assert.True(Printed("sound CutScene: click"));
		Assert.Equal("cutscene", Application.loadedLevelName);
		Run("seconds 0.3");
		Assert.Equal("World1Level1", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void SkippingTheCutsceneLoadsAtOnceWithoutTheClick()
	{
		Run("load cutscene", "frames 1", "click Canvas/SkipButton", "frames 1");
		Assert.Equal("World1Level1", Application.loadedLevelName);
		Assert.False(Printed("sound CutScene: click"));
		NoErrors();
	}

	[Fact]
	public void CutsceneLevelZeroGoesBackToTheMenu()
	{
		Run("load cutscene", "frames 1", "call CutScene CutSceneGUI loadLevel 0", "seconds 0.3");
		Assert.Equal("mainMenuOld", Application.loadedLevelName);
		NoErrors();
	}
}
