using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
	[Fact]
	public void GoButtonStartsTheLevel()
	{
		Run("load World1Level1", "frames 2");
		Assert.False(Get<Canvas>("HUDCanvas/CtrlButtonsR").enabled);
		Run("click HUDCanvas/GoButton", "seconds 1.6");
		Assert.True(Printed("sound TempAudio: start1") || Printed("sound TempAudio: start2"));
		Assert.True(Rabbit.isGameStart);
		Assert.True(Get<Canvas>("HUDCanvas/CtrlButtonsR").enabled);
		Assert.False(Exists("CtrlButtonsL"));
		Run("seconds 1");
		Assert.True(Obj("rabbit").transform.position.x > 1);
		NoErrors();
	}

	[Fact]
	public void WithoutTheZoomIntroTheStartPanelStartsTheLevel()
	{
		Run("load World1Level3", "set rabbit Player ZOOMOUTANDFUNSTUFF false", "frames 2");
		Assert.Equal("Level 1 - 3", Get<Text>("HUDCanvas/LevelStartPanel/TextLevelName").text);
		Assert.False(Obj("HUDCanvas/GoButton").activeSelf);
		Assert.True(Printed("animator HUDCanvas: startPanelAnimation"));
		Assert.Equal(15, Camera.main.orthographicSize);
		Run("call HUDCanvas HUD startGameAfterDelay", "frames 1");
		Assert.True(Rabbit.isGameStart);
		Assert.False(Obj("HUDCanvas/LevelStartPanel").activeSelf);
		NoErrors();
	}

	[Fact]
	public void FunAndTouchReactionsBeforeTheStartHoldTheGo()
	{
		Run("load World1Level1", "frames 2", "click HUDCanvas/FunStuffButton", "frames 1");
		Assert.True(Rabbit.emotions.isFunStuffAnimation());
		Run("click HUDCanvas/GoButton", "seconds 1.6");
		Assert.False(Rabbit.isGameStart);
		Run("seconds 4");
		Assert.True(Rabbit.isGameStart);

		Run("load World1Level1", "frames 2", "mouse down 0 0", "mouse up 0 0");
		Assert.True(Rabbit.emotions.isFunStuffAnimation());
		NoErrors();
	}

	[Fact]
	public void IdleRabbitStandsAfterTheFunTimer()
	{
		Run("load World1Level1", "seconds 8.2");
		Assert.True(Get<Animation>("rabbit").IsPlaying("stand"));
		Assert.True(Printed("sound rabbit: doNothing"));
		Run("click HUDCanvas/GoButton", "seconds 1.6");
		Assert.False(Get<Animation>("rabbit").IsPlaying("stand"));
		Assert.True(Get<Animation>("rabbit").IsPlaying("run"));
	}

	[Fact]
	public void JumpButtonSpaceAndHighJump()
	{
		StartLevel();
		Run("click HUDCanvas/CtrlButtonsR/JumpButton", "frames 2");
		Assert.True(Printed("sound rabbit: jump1") || Printed("sound rabbit: jump2"));
		float normal = Get<Rigidbody2D>("rabbit").velocity.y;
		Assert.Equal(2.8f, normal, 2);
		Assert.Equal(0.2f, Get<Animation>("rabbit")["jumpface"].weight);

		StartLevel();
		Run("key space", "frames 1");
		Assert.Equal(normal, Get<Rigidbody2D>("rabbit").velocity.y, 2);

		StartLevel();
		Run("mouse down 0 20", "mouse up 0 20");
		Assert.Equal(normal, Get<Rigidbody2D>("rabbit").velocity.y, 2);

		StartLevel();
		Run("seconds 2.6");
		Assert.Equal("1", Get<Text>("PooText").text);
		Run("click HUDCanvas/CtrlButtonsR/PooButton", "frames 1");
		Assert.True(Rabbit.canJumpHigher);
		Assert.False(Get<Button>("PooButton").interactable);
		Run("click HUDCanvas/CtrlButtonsR/JumpButton", "frames 2");
		Assert.Equal(2 * normal, Get<Rigidbody2D>("rabbit").velocity.y, 2);
		Assert.True(Printed("particles groundedDetector"));
		NoErrors();
	}

	[Fact]
	public void JumpBackCostsEnergyThatComesBack()
	{
		StartLevel("World1Level3");
		Run("set rabbit Rigidbody2D isKinematic true");
		Text energy = Get<Text>("HUDCanvas/CtrlButtonsR/JumpbackButton/JumpBackCounterTxt");
		Assert.Equal("IIII", energy.text);
		Run("click HUDCanvas/CtrlButtonsR/JumpbackButton", "frames 2");
		Assert.True(Printed("sound rabbit: backJump"));
		Assert.True(Get<Rigidbody2D>("rabbit").velocity.x < 0);
		Assert.Equal("III", energy.text);
		Run("seconds 17");
		Assert.Equal("IIII", energy.text);

		StartLevel();
		Run("set HUDCanvas HUD jumpbackFill 20", "frames 1");
		Assert.Equal("", Get<Text>("HUDCanvas/CtrlButtonsR/JumpbackButton/JumpBackCounterTxt").text);
		Run("click HUDCanvas/CtrlButtonsR/JumpbackButton");
		Assert.True(Printed("refused: HUDCanvas/CtrlButtonsR/JumpbackButton"));
		NoErrors();
	}

	[Fact]
	public void ChasmForbidsJumps()
	{
		StartLevel();
		Run("set rabbit Transform position -60,0,0", "frames 1");
		Assert.True(Rabbit.hasReachedChasm);
		Assert.True(Printed("sound TempAudio: gameOver2"));
		Run("click HUDCanvas/CtrlButtonsR/JumpButton", "click HUDCanvas/CtrlButtonsR/JumpbackButton", "frames 2");
		Assert.False(Printed("sound rabbit: backJump"));
		Assert.Equal(0, Get<Rigidbody2D>("rabbit").velocity.y);
	}

	// The rabbit runs into a piece at a speed; the piece is left of it by its own half width.
	void HitAt(string path, float speed, float halfWidth)
	{
		Run("load World1Level1", "frames 2");
		float x = Obj(path).transform.position.x - 1 - halfWidth - 0.001f;
		Run("set rabbit Transform position " + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",0,0", "set rabbit Rigidbody2D velocity " + speed + ",0", "frames 1");
	}

	[Theory]
	[InlineData("wood", 0.5f, 5f, 2.9f)]
	[InlineData("wood", 0.5f, 10f, 2.8f)]
	[InlineData("wood", 0.5f, 15f, 2.7f)]
	[InlineData("box", 0.75f, 10f, 2.8f)]
	[InlineData("barrel", 0.5f, 15f, 2.7f)]
	[InlineData("pillar_long", 0.4f, 5f, 2.9f)]
	[InlineData("stone", 0.5f, 15f, 2.8f)]
	[InlineData("stone", 0.5f, 10f, 2.95f)]
	[InlineData("stone", 0.5f, 2f, 2.975f)]
	[InlineData("carton1", 0.75f, 2f, 1.6f)]
	public void RabbitHitsWearByItsSpeed(string path, float halfWidth, float speed, float left)
	{
		HitAt(path, speed, halfWidth);
		Assert.Equal(left, Field<float>(Get<Component>(path).GetComponents<IDraggable>()[0], "destructionLevel"), 3);
	}

	[Fact]
	public void WornPiecesBreakWithSoundAndParticles()
	{
		HitAt("wood", 10, 0.5f);
		Wood wood = Get<Wood>("wood");
		Run("call wood Wood destroyOneLevel", "frames 1");
		Assert.Same(wood.spriteBrokenwoodDestLevel2, Get<SpriteRenderer>("wood").sprite);
		Run("call wood Wood destroyOneLevel", "frames 1");
		Assert.Same(wood.spriteBrokenwoodDestLevel1, Get<SpriteRenderer>("wood").sprite);
		Run("call wood Wood destroyOneLevel", "frames 1");
		Assert.False(wood);
		Assert.True(Printed("sound TempAudio: woodBreak1") || Printed("sound TempAudio: woodBreak2"));
		Assert.True(Printed("particles woodParticles(Clone)"));

		HitAt("glass", 2, 0.5f);
		Run("frames 1");
		Assert.False(Exists("glass"));
		Assert.True(Printed("particles glassParticles(Clone)"));

		foreach (string piece in new[] { "box", "barrel", "carton1", "pillar_long" }) {
			Run("load World1Level1", "frames 2", "call " + piece + " " + Obj(piece).GetComponents<IDraggable>()[0].GetType().Name + " burn true", "frames 1");
			Assert.False(Exists(piece));
		}
		HitAt("stone", 10, 0.5f);
		Run("call stone Stone burnStone", "call stone Stone burnStone", "frames 1");
		Assert.True(Printed("particles burnedStoneParticles(Clone)"));
		Assert.False(Exists("stone"));
		NoErrors();
	}

	[Fact]
	public void MediumHitBreaksAWeakPieceAndTheElixirMultipliesDamage()
	{
		Run("load World1Level1", "frames 2", "call wood Wood destroyOneLevel", "call wood Wood destroyOneLevel");
		Run("set rabbit Transform position 11.499,0,0", "set rabbit Rigidbody2D velocity 10,0", "frames 2");
		Assert.False(Exists("wood"));

		Run("load World1Level1", "frames 2", "set rabbit Player destructionMultiplier 50");
		Run("set rabbit Transform position 11.499,0,0", "set rabbit Rigidbody2D velocity 2,0", "frames 2");
		Assert.False(Exists("wood"));
	}

	// Far above the path: neither collected nor counted as missed when the rabbit is put past them.
	void MoveStarsAway() { for (int i = 0; i < 3; i++) Run("set star[" + i + "] Transform position 0,30,0"); }

	[Fact]
	public void GoalPiecesWoodRandomAndDrinkBreak()
	{
		Run("load World1Level1", "frames 2");
		MoveStarsAway();
		GameObject post = Obj("levelGoal/FinishElements/Finish");
		for (int i = 0; i < 2; i++) {
			Run("set rabbit Transform position 65,0,0", "frames 1", "set rabbit Transform position 70,10,0", "frames 1");
		}
		Assert.False(post);
		Assert.True(Printed("particles goalParticleSystem"));

		Run("set woodRandom woodRandom destructionLevel 1", "set rabbit Transform position 56.499,0,0", "set rabbit Rigidbody2D velocity 10,0", "frames 2");
		Assert.False(Exists("woodRandom"));
		Assert.True(Printed("particles woodParticles(Clone)"));

		Run("set drink Transform position 13,0,0", "frames 2");
		Assert.False(Exists("drink"));
		Assert.True(Printed("sound TempAudio: bottleBreak"));
		NoErrors();
	}

	[Fact]
	public void RunCollectsStarsAndPowerUpsAndReachesTheGoal()
	{
		StartLevel();
		Run("seconds 3.4");
		Assert.False(Exists("glass"));
		Assert.True(Field<float>(Get<Wood>("wood"), "destructionLevel") < 3);
		Assert.Equal("1", Get<Text>("PooText").text);
		Assert.Equal("1", Get<Text>("ElixirText").text);
		Assert.True(Printed("sound rabbit: milkCollecting"));
		Assert.True(Printed("sound rabbit: elixirCollecting"));
		Run("seconds 3");
		Assert.Equal(3, Rabbit.getCollectedStars());
		Assert.True(Rabbit.hasReachedGoal);
		Assert.True(Printed("animator ScoreboardCanvas: slideIN"));
		Assert.Equal(3, Get<Animator>("ScoreboardCanvas").GetInteger("collectedStars"));
		Assert.Equal("super good!", Get<Text>("ScoreboardPanel/ResultText").text);
		Assert.Matches("^0:0[4-6]$", Get<Text>("ScoreboardPanel/Time").text);
		Assert.False(Obj("HUDCanvas/CtrlButtonsR").activeSelf);
		Assert.False(Get<Button>("HUDCanvas/PauseButton").enabled);
		Assert.False(Obj("GameOverCanvas").activeSelf);
		Run("call ScoreboardCanvas ScoreboardMenu StarAnimations", "call ScoreboardCanvas ScoreboardMenu EffectStarLeft", "call ScoreboardCanvas ScoreboardMenu NextAnimation");
		Assert.True(Printed("animator ScoreboardCanvas: star1"));
		Assert.True(Printed("animator ScoreboardCanvas: star2"));
		Assert.True(Printed("particles EffectStar1"));
		Run("call ScoreboardCanvas ScoreboardMenu wifeFace");
		Assert.True(Get<Image>("WifePanel/laughing").enabled);
		Assert.True(Get<Text>("ScoreboardPanel/ResultText").enabled);
		Run("click ScoreboardPanel/ButtonPanel/NextLevelButton", "seconds 0.3");
		Assert.Equal("World1Level2", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void NoStarsFailAndHideTheNextLevel()
	{
		Run("load World1Level1", "frames 2");
		MoveStarsAway();
		Run("set rabbit Transform position 65,0,0", "frames 2");
		Assert.Equal("fail, no stars!", Get<Text>("ScoreboardPanel/ResultText").text);
		Assert.False(Get<Button>("ScoreboardPanel/ButtonPanel/NextLevelButton").enabled);
		Run("call ScoreboardCanvas ScoreboardMenu StarAnimations", "call ScoreboardCanvas ScoreboardMenu wifeFace");
		Assert.True(Printed("animator ScoreboardCanvas: wifeFace"));
		Assert.True(Get<Image>("WifePanel/angry").enabled);
		Run("click ScoreboardPanel/ButtonPanel/RepeatButton", "seconds 0.3");
		Assert.Equal("World1Level1", Application.loadedLevelName);
		Assert.False(Rabbit.hasReachedGoal);
		MoveStarsAway();
		Run("set rabbit Transform position 65,0,0", "frames 1", "click ScoreboardPanel/ButtonPanel/LevelSelectButton", "seconds 0.3");
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void MagicBallIsHeldThrownAndBurnsWhatIsNear()
	{
		StartLevel();
		Run("seconds 4.5");
		Assert.True(Rabbit.holdsBomb);
		Assert.Equal("1", Get<Text>("MagicBallText").text);
		GameObject ball = Obj("magicBall(Clone)");
		Assert.True(ball.GetComponent<Collider2D>().isTrigger);
		// Held over the pillar, the throw turns the trigger contact into a collision.
		Run("click HUDCanvas/CtrlButtonsR/MagicBallButton", "frames 1");
		Assert.True(ball.GetComponent<MagicBall>().isActivated);
		Assert.False(ball.GetComponent<Collider2D>().isTrigger);
		Assert.True(ball.GetComponent<Rigidbody2D>().velocity.y > 0);
		Assert.False(Get<Button>("MagicBallButton").interactable);
		Assert.True(Printed("particles explosionParticles(Clone)"));
		Assert.False(ball.activeSelf);
		Assert.True(Field<bool>(Get<Pillar>("pillar_long"), "isBurned"));
		Assert.Equal(0.8f, Field<float>(Get<Pillar>("pillar_long"), "destructionLevel"));
		NoErrors();
	}

	[Fact]
	public void ElixirCracksWallsAndMilkJumpsHigher()
	{
		StartLevel("World1Level3");
		Run("seconds 3.4", "set rabbit Rigidbody2D isKinematic true");
		Run("click HUDCanvas/CtrlButtonsR/ElixirButton", "frames 1");
		Assert.True(Get<Animation>("rabbit").IsPlaying("drinkElixir"));
		Run("call rabbit Emotions activateElixirPowerup");
		Assert.True(Rabbit.canCrackWalls);
		Assert.Equal(50, Rabbit.destructionMultiplier);
		Assert.True(Printed("particles headElixir"));
		Run("seconds 20.1");
		Assert.False(Rabbit.canCrackWalls);
		Assert.Equal(1, Rabbit.destructionMultiplier);

		StartLevel("World1Level3");
		Run("seconds 2.6", "set rabbit Rigidbody2D isKinematic true", "click HUDCanvas/CtrlButtonsR/PooButton", "frames 1");
		Assert.True(Get<Animation>("rabbit").IsPlaying("drinkMilk"));
		Run("call rabbit Emotions throwMilk");
		Assert.True(Exists("milkBottle(Clone)"));
		Run("seconds 10.1");
		Assert.False(Rabbit.canJumpHigher);
		NoErrors();
	}

	[Fact]
	public void FoodAndStarsMakeTheRabbitHeavier()
	{
		StartLevel();
		Sprite[] states = Rabbit.emotions.bodyStates;
		Run("seconds 1.3");
		Assert.Same(states[1], Get<SpriteRenderer>("rabbit/body_complete/upper_body/body/body_thin").sprite);
		Run("set rabbit Transform position 26.6,0,0", "frames 1");
		Assert.False(Exists("food"));
		Assert.True(Printed("sound rabbit: foodCollecting"));
		Assert.True(Get<Animation>("rabbit").IsPlaying("eat"));
		Run("call rabbit Emotions triggerConsumeFood", "frames 1");
		Assert.Same(states[2], Get<SpriteRenderer>("rabbit/body_complete/upper_body/body/body_thin").sprite);
		NoErrors();
	}

	[Fact]
	public void DeadTriggerEndsTheGame()
	{
		StartLevel();
		Player rabbit = Rabbit;
		Run("set rabbit Transform position 0,-40,0", "frames 1");
		Assert.True(rabbit.isDead);
		Assert.True(Printed("sound TempAudio: gameOver1"));
		Assert.True(Printed("animator GameOverCanvas: gameOver"));
		Assert.False(Get<Canvas>("HUDCanvas/CtrlButtonsR").enabled);
		Run("seconds 1");
		Assert.False(Exists("rabbit"));
		Assert.Equal(1, Count("animator GameOverCanvas: gameOver"));
	}

	[Fact]
	public void EscapeAndThePauseButtonPauseAndResume()
	{
		StartLevel();
		Run("key escape");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Printed("animator PauseCanvas: slideIN"));
		float x = Obj("rabbit").transform.position.x;
		Run("seconds 1");
		Assert.Equal(x, Obj("rabbit").transform.position.x);
		Run("click PauseCanvas/ResumeButton");
		Assert.Equal(1, Time.timeScale);
		Run("click HUDCanvas/PauseButton");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Printed("sound HUDCanvas: click"));
		Run("key escape");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Printed("animator PauseCanvas: slideOUT"));
		NoErrors();
	}

	[Fact]
	public void TalkTriggersLettersAndTheThoughtBubble()
	{
		StartLevel();
		Run("set star[1] Transform position 0,30,0", "set rabbit Transform position 29.5,0,0", "frames 1");
		Assert.True(Printed("sound rabbit: talkHere"));
		Assert.Equal(0, Rabbit.rabbitSpeed);
		Run("seconds 1.2");
		Assert.Equal(Rabbit.baseSpeed, Rabbit.rabbitSpeed);

		Run("set rabbit Transform position 38.5,0,0", "frames 2", "set rabbit Transform position 38.5,0,0", "frames 2");
		Assert.Equal(1, Count("sound rabbit: enterBigProblem1") + Count("sound rabbit: enterBigProblem2"));

		Run("set rabbit Transform position 53.5,0,0", "frames 1");
		Assert.True(Printed("animator gedankenblase: startShowBubble"));
		Assert.Equal("letter1", Get<SpriteRenderer>("gedankenblase/Letter").sprite.name);
		Assert.False(Exists("letterTrigger"));
		Run("call gedankenblase ThoughtBubble PlayLetterSound", "frames 1");
		Assert.True(Printed("sound rabbit: letter2"));
		Assert.Equal(0, Rabbit.rabbitSpeed);
		Run("call gedankenblase ThoughtBubble ContinueStopAndTalk", "seconds 0.8");
		Assert.Equal(Rabbit.baseSpeed, Rabbit.rabbitSpeed);
		NoErrors();
	}

	[Fact]
	public void MissedStarShowsTheCardAndJumpsBack()
	{
		StartLevel();
		GameObject missed = Obj("star[1]");
		Run("set star[1] Transform position -12,4,1", "set star[2] Transform position -11,4,1", "frames 2");
		Assert.True(Obj("TutorialCard_MissedStar/Panel").activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Count("sound rabbit: missedStar"));
		Run("click TutorialCard_MissedStar/Panel/OkButton", "seconds 2.9");
		Assert.False(Printed("sound rabbit: backJump"));
		Run("seconds 0.2");
		Assert.True(Printed("sound rabbit: backJump"));
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialCard_MissedStar"));

		// The other star, passed while that jump-back ran, gets its own once the rabbit has landed.
		missed.transform.position = new Vector3(200, 30, 1);
		Run("set rabbit Rigidbody2D isKinematic true", "set rabbit Rigidbody2D velocity 0,0", "set rabbit Transform position 2,0,0", "seconds 2.6");
		Assert.Equal(2, Count("sound rabbit: missedStar"));
		NoErrors();
	}

	[Fact]
	public void StuckRabbitGetsAngryAndJumpsBack()
	{
		StartLevel("World1Level3");
		Run("set rabbit Rigidbody2D isKinematic true", "seconds 1.5");
		Assert.True(Get<Animation>("rabbit").IsPlaying("getAngry1"));
		Run("seconds 1.5");
		Assert.Equal(Rabbit.baseSpeed / 2, Rabbit.rabbitSpeed);
		Assert.True(Get<Animation>("rabbit").IsPlaying("getAngry2"));
		Run("seconds 5.2");
		Assert.True(Printed("sound rabbit: backJump"));
		Assert.False(Obj("TutorialCard_AutoJumpback/Panel").activeSelf);

		StartLevel();
		Run("set rabbit Rigidbody2D isKinematic true", "seconds 8.1");
		Assert.True(Obj("TutorialCard_AutoJumpback/Panel").activeSelf);
		Assert.Equal(0, Time.timeScale);
		Run("click TutorialCard_AutoJumpback/Panel/NextButton");
		Assert.True(Obj("TutorialCard_MissedStar/Panel").activeSelf);
		NoErrors();
	}

	[Fact]
	public void CameraFollowsByControlSideAndZoomsOut()
	{
		StartLevel();
		Run("seconds 1");
		Camera cam = Camera.main;
		Assert.Equal(Obj("rabbit").transform.position.x + 1, cam.transform.position.x, 1);
		float size = cam.orthographicSize;
		Run("seconds 3");
		Assert.True(cam.orthographicSize > size && cam.orthographicSize < 15);

		PlayerPrefs.SetInt("GameControlSide", 0);
		StartLevel();
		Assert.True(Exists("HUDCanvas/CtrlButtonsL"));
		Assert.Equal(Obj("rabbit").transform.position.x - 6, Camera.main.transform.position.x, 1);
	}

	[Fact]
	public void SpaceThemeAndSoundtrackFromLevelThirteen()
	{
		StartLevel("World1Level13");
		Assert.False(Obj("bushPlane").activeSelf);
		Assert.True(Get<ParticleSystem>("Dust 02").isPlaying);
		Assert.True(Printed("sound rabbit: soundtrack4"));
		Assert.Equal(0, PlayerPrefs.GetInt("SoundtrackCurated"));
	}

	[Fact]
	public void CuratedSoundtrackRotatesThroughFourSlots()
	{
		foreach (string clip in new[] { "soundtrack1", "soundtrack2", "soundtrack3", "soundtrack9", "soundtrack1" }) {
			Engine.Log.Clear();
			StartLevel();
			Assert.True(Printed("sound rabbit: " + clip));
		}
	}

	[Fact]
	public void FarObjectsWakeSupportsGoVehicleDrives()
	{
		StartLevel();
		Assert.True(Get<Rigidbody2D>("farStructure/farWood").isKinematic);
		Assert.True(Get<HingeJoint2D>("vehicle").useMotor);
		Run("set rabbit Transform position 70,0,0", "frames 1");
		Assert.False(Exists("supportStructure"));
		Run("set rabbit Transform position 75,0,0", "frames 1");
		Assert.False(Get<Rigidbody2D>("farStructure/farWood").isKinematic);
		Run("set rabbit Transform position 200,0,0", "frames 1");
		Assert.False(Exists("farStructure/farWood"));

		Run("load World1Level1", "frames 1");
		Assert.False(Get<HingeJoint2D>("vehicle").useMotor);
	}

	[Fact]
	public void StairStepHeadHitAndFpsCounter()
	{
		StartLevel("World1Level3");
		Run("set rabbit Rigidbody2D isKinematic true", "set rabbit Transform position 41.7,0.1,0", "seconds 0.3");
		Assert.True(Get<Rigidbody2D>("rabbit").velocity.y > 0);

		StartLevel();
		Run("set rabbit Transform position 52,-2.5,0", "frames 2");
		Assert.True(Get<Animation>("rabbit").IsPlaying("lookKO"));
		Assert.Equal(1, Count("sound rabbit: moan1") + Count("sound rabbit: moan2"));
		Assert.Equal("50.00 FPS", Get<GUIText>("FPSCounter").text);
	}
}
