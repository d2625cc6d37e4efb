// The example host's scenes: only the objects the scripts look up, with blank placeholder art and
// clips, and the inspector data and bindings a scene file would hold.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Scene builders create every GameObject in code and fill component fields directly; Register maps
/// each scene name to its builder, and the builders share the small factory methods below.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Three worlds times twenty levels gives sixty names, World0Level1 through World2Level20,
		// and all of them build the same course through PlayLevel.
		for (int w = 0; w <= 2; w++) {
			for (int l = 1; l <= 20; l++) {
				// Per-iteration copies are needed because a for loop has a single variable shared
				// by all iterations; without them, every lambda would see w = 3 and l = 21 once
				// the loops finish.
				int world = w, level = l;
				Engine.RegisterScene("World" + w + "Level" + l, () => PlayLevel(world, level));
			}
		}
		Engine.RegisterScene("levelEditor", LevelEditorScene);
		Engine.RegisterScene("mainMenu", MainMenu);
		// The three menu names share one builder, so loading any of them produces the same
		// objects.
		Engine.RegisterScene("mainMenuOld", MainMenu);
		Engine.RegisterScene("mainMenuOLD", MainMenu);
		Engine.RegisterScene("cutscene", Cutscene);
	}

	/// <summary>
	/// The environment variable is read on every access, with a local fallback, but each BackEnd
	/// copies the value when its scene is built, so a change reaches only scenes built afterwards.
	/// </summary>
	public static string ServerURL { get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5080/"; } }

	/* ---------- building blocks ---------- */

	static GameObject Obj(string name, GameObject parent, float x, float y, params Type[] types)
	{
		// SetParent with false keeps local values, so the localPosition set next is relative to
		// the parent; z is always 0 here.
		GameObject g = new GameObject(name, types);
		if (parent) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static GameObject Ui(string name, GameObject parent, params Type[] types)
	{
		// RectTransform is put first in the component list so UI objects get one from creation; no
		// position is set.
		GameObject g = new GameObject(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());
		if (parent) g.transform.SetParent(parent.transform, false);
		return g;
	}

	static GameObject Btn(string name, GameObject parent, Action onClick = null)
	{
		GameObject g = Ui(name, parent, typeof(Image), typeof(Button));
		// With no onClick, the button has no listener and clicking it runs nothing.
		if (onClick != null) g.GetComponent<Button>().onClick.AddListener(() => onClick());
		return g;
	}

	static Text Txt(string name, GameObject parent) { return Ui(name, parent, typeof(Text)).GetComponent<Text>(); }

	/// <summary>
	/// Adds a 2D box collider of w by h and returns the object's T component, so callers can size
	/// and configure in one expression; T must already be on the object for the result to be
	/// non-null.
	/// </summary>
	static T Box<T>(GameObject g, float w, float h, bool trigger = false) where T : Component
	{
		BoxCollider2D c = g.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
		return g.GetComponent<T>();
	}

	/// <summary>
	/// Silent mono clip at 44100 Hz with length times 44100 samples: the 0.5 s default gives 22050
	/// samples, and a 60 s soundtrack clip gives 2,646,000.
	/// </summary>
	public static AudioClip Clip(string name, float length = 0.5f) { return AudioClip.Create(name, (int)(length * 44100), 1, 44100, false); }
	/// <summary>
	/// Clips are numbered from 1 ("moan1", "moan2"), while Arts below are numbered from 0
	/// ("letter0" to "letter25").
	/// </summary>
	static AudioClip[] Clips(string name, int count, float length = 0.5f) { return Enumerable.Range(1, count).Select(i => Clip(name + i, length)).ToArray(); }
	/// <summary>
	/// Each sprite is a 1 by 1 texture with a centred pivot, named so that objects can be told
	/// apart when inspected.
	/// </summary>
	static Sprite Art(string name) { Texture2D t = new Texture2D(1, 1); t.name = name; return Sprite.Create(t, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)); }
	static Sprite[] Arts(string name, int count) { return Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray(); }
	static RandomSoundStruct Fun(string animation, int clips) { return new RandomSoundStruct { animationName = animation, sounds = Clips(animation, clips) }; }

	static ParticleSystem Particles(string name, GameObject parent = null, bool prefab = false)
	{
		// With prefab set, the object comes from Engine.Prefab and the parent argument is ignored.
		GameObject g = prefab ? Engine.Prefab(name, typeof(ParticleSystem), typeof(Renderer)) : Obj(name, parent, 0, 0, typeof(ParticleSystem), typeof(Renderer));
		return g.GetComponent<ParticleSystem>();
	}

	/* ---------- level pieces: the same makers serve the course and the editor's prefabs ---------- */

	static GameObject Piece(string name, string tag, float x, float y, bool prefab, params Type[] types)
	{
		// The tag is set after creation, and the position is set again so scene pieces sit at z 1
		// while prefabs keep z 0.
		GameObject g = prefab ? Engine.Prefab(name, types) : Obj(name, null, x, y, types);
		g.tag = tag;
		g.transform.localPosition = new Vector3(x, y, prefab ? 0 : 1);
		// A SpriteRenderer with art named after the piece is added only when the type list did not
		// already include one.
		if (g.GetComponent<SpriteRenderer>() == null) g.AddComponent<SpriteRenderer>().sprite = Art(name);
		return g;
	}

	static GameObject WoodPiece(string name, float x, float y, bool prefab = false)
	{
		GameObject g = Piece(name, "wood", x, y, prefab, typeof(Rigidbody2D), typeof(Wood));
		// Box returns the piece's Wood component, so its broken and burned sprites and breaking
		// sound are filled on that object, around a 1 by 2 collider.
		Wood wood = Box<Wood>(g, 1, 2);
		wood.spriteBrokenwoodDestLevel1 = Art("woodBroken1");
		wood.spriteBrokenwoodDestLevel2 = Art("woodBroken2");
		wood.spriteWoodBurned = Art("woodBurned");
		wood.breakingSound = Clips("woodBreak", 1);
		return g;
	}

	static GameObject GlassPiece(string name, float x, float y, bool prefab = false)
	{
		GameObject g = Piece(name, "glass", x, y, prefab, typeof(Rigidbody2D), typeof(Glass));
		Glass glass = Box<Glass>(g, 1, 2);
		glass.spriteBrokenglassDestLevel1 = Art("glassBroken1");
		glass.spriteBrokenglassDestLevel2 = Art("glassBroken2");
		glass.breakingGlassSound = Clip("glassBreak");
		glass.enableParticle = true;
		return g;
	}

	static GameObject StonePiece(string name, float x, float y, bool prefab = false)
	{
		GameObject g = Piece(name, "stone", x, y, prefab, typeof(Rigidbody2D), typeof(Stone));
		Stone stone = Box<Stone>(g, 1, 2);
		stone.spriteBrokenStoneDestLevel1 = Art("stoneBroken1");
		stone.spriteBrokenStoneDestLevel2 = Art("stoneBroken2");
		stone.spriteStoneBurned = Art("stoneBurned");
		stone.breakingSound = Clip("stoneBreak");
		return g;
	}

	static GameObject Special(string name, float x, float y, bool prefab = false)
	{
		GameObject g;
		// The kind follows the name prefix: "barrel", "box" and "carton" pick their component, and
		// every other name becomes a Pillar that is 4 tall for names starting "pillar_long" and 2
		// tall otherwise.
		if (name.StartsWith("barrel")) {
			g = Piece(name, "specialStructure", x, y, prefab, typeof(Rigidbody2D), typeof(Barrel));
			Barrel b = Box<Barrel>(g, 1, 1.5f);
			b.spriteDestructionLevel1 = Art("barrel1"); b.spriteDestructionLevel2 = Art("barrel2"); b.spriteBurned = Art("barrelBurned"); b.breakingSound = Clip("barrelBreak");
		} else if (name.StartsWith("box")) {
			g = Piece(name, "specialStructure", x, y, prefab, typeof(Rigidbody2D), typeof(global::Box));
			global::Box b = Box<global::Box>(g, 1.5f, 1.5f);
			b.spriteDestructionLevel1 = Art("box1"); b.spriteDestructionLevel2 = Art("box2"); b.spriteBurned = Art("boxBurned"); b.breakingSound = Clip("boxBreak");
		} else if (name.StartsWith("carton")) {
			g = Piece(name, "specialStructure", x, y, prefab, typeof(Rigidbody2D), typeof(Carton));
			Carton b = Box<Carton>(g, 1.5f, 1);
			b.spriteDestructionLevel1 = Art("carton1"); b.spriteDestructionLevel2 = Art("carton2"); b.spriteBurned = Art("cartonBurned");
		} else {
			g = Piece(name, "specialStructure", x, y, prefab, typeof(Rigidbody2D), typeof(Pillar));
			Pillar b = Box<Pillar>(g, 0.8f, name.StartsWith("pillar_long") ? 4 : 2);
			b.spriteDestructionLevel1 = Art("pillar1"); b.spriteDestructionLevel2 = Art("pillar2"); b.spriteBurned = Art("pillarBurned"); b.breakingSound = Clip("pillarBreak");
		}
		return g;
	}

	static GameObject PowerupPiece(string name, float x, float y, bool prefab = false)
	{
		GameObject g = Piece(name, "powerup", x, y, prefab, typeof(Powerup));
		Box<Powerup>(g, 1, 1);
		return g;
	}

	static GameObject StarPiece(string name, float x, float y, bool prefab = false)
	{
		GameObject g = Piece(name, "star", x, y, prefab, typeof(Star));
		Box<Star>(g, 1, 1);
		return g;
	}

	// A ground piece of the editor: a mesh for the mouse and a box for the rabbit's feet.
	static GameObject GroundPiece(string name, float x, bool prefab = false)
	{
		// Ground pieces sit at the fixed height -11.47 and carry a mesh collider and a box
		// collider of the same 49.9 by 19.74 size.
		GameObject g = Piece(name, "baseline", x, -11.47f, prefab, typeof(MeshRenderer), typeof(LEForeground));
		g.AddComponent<MeshCollider>().size = new Vector3(49.9f, 19.74f, 1);
		Box<LEForeground>(g, 49.9f, 19.74f);
		return g;
	}

	static Rigidbody2D Thrown(string name, string tag, float mass, params Type[] types)
	{
		// Thrown objects are prefabs with Rigidbody2D first in the list, a 0.6 square collider and
		// the given mass; the body is returned because the Player fields hold Rigidbody2D values.
		GameObject g = Engine.Prefab(name, new[] { typeof(Rigidbody2D) }.Concat(types).ToArray());
		g.tag = tag;
		Box<Rigidbody2D>(g, 0.6f, 0.6f).mass = mass;
		return g.GetComponent<Rigidbody2D>();
	}

	/* ---------- what the play scenes and the editor share ---------- */

	static void PlayCommon(int world, int level, float goalX)
	{
		// PlayCommon builds what the courses and the editor share, with goalX placing the level
		// goal. The EventSystem it creates is what Host's click uses to select a button.
		Obj("EventSystem", null, 0, 0, typeof(EventSystem));

		// Obj always sets z 0, so the camera's position is set again with z -10.
		GameObject cam = Obj("Main Camera", null, 1, -0.5f, typeof(Camera), typeof(AudioSource), typeof(CameraMovement));
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(1, -0.5f, -10);
		Obj("CameraA", null, 0, 0, typeof(Camera), typeof(AudioSource));

		Obj("bushPlane", null, 0, -1, typeof(SpriteRenderer));
		Obj("hillPlane", null, 0, 3, typeof(SpriteRenderer));
		Obj("hillPlane2", null, 40, 3, typeof(SpriteRenderer));
		RandomSky sky = Obj("randomSky", null, 0, 0, typeof(MeshRenderer), typeof(RandomSky)).GetComponent<RandomSky>();
		sky.materials = new[] { new Material("skyBlue1"), new Material("skyBlue2"), new Material("skyBlue3") };
		sky.materials_skygreen = new[] { new Material("skyGreen1"), new Material("skyGreen2") };
		sky.materials_skypink = new[] { new Material("skyPink1"), new Material("skyPink2") };
		GameObject clouds = Obj("clouds", null, 0, 8, typeof(Renderer), typeof(Scrolling));
		clouds.GetComponent<Renderer>().material = new Material("clouds");
		Particles("Dust 02");
		Particles("FartCloud");

		// The breaking-effect particle systems are made as prefabs and not as scene objects; this
		// helper exists before Rabbit runs because Rabbit stores headElixir on it.
		ParticleEffectsHelper fx = Obj("ParticleEffects", null, 0, 0, typeof(ParticleEffectsHelper)).GetComponent<ParticleEffectsHelper>();
		fx.breakingWoodPrefab = Particles("woodParticles", null, true);
		fx.breakingBurnedWoodPrefab = Particles("burnedWoodParticles", null, true);
		fx.breakingStonePrefab = Particles("stoneParticles", null, true);
		fx.breakingBurnedStonePrefab = Particles("burnedStoneParticles", null, true);
		fx.breakingGlassPrefab = Particles("glassParticles", null, true);
		fx.breakingCartonPrefab = Particles("cartonParticles", null, true);
		fx.breakingBurnedCartonPrefab = Particles("burnedCartonParticles", null, true);
		fx.explosionPrefab = Particles("explosionParticles", null, true);
		fx.stoneDustPrefab = Particles("stoneDust", null, true);
		fx.groundDustPrefab = Particles("groundDust", null, true);

		Rabbit(fx);

		// The goal is a 1 by 4 trigger at goalX, and the world and level pass straight through:
		// World1Level5 gives 1 and 5, and the editor gives -1 and 1.
		GameObject goal = Obj("levelGoal", null, goalX, 0, typeof(LevelGoal));
		Box<LevelGoal>(goal, 1, 4, true);
		LevelGoal levelGoal = goal.GetComponent<LevelGoal>();
		levelGoal.currentWorld = world;
		levelGoal.currentLevel = level;
		// FinishElements sits one unit past the goal, and its two Finish posts sit at -1 and +1
		// inside it, each tagged "Finish" with a 0.5 by 4 collider.
		GameObject finish = Obj("FinishElements", goal, 1, 0, typeof(IDraggable), typeof(SpriteRenderer));
		Box<IDraggable>(finish, 3, 5, true);
		foreach (float dx in new[] { -1f, 1f }) {
			GameObject post = Obj("Finish", finish, dx, 0, typeof(SpriteRenderer), typeof(Finish));
			post.tag = "Finish";
			Finish f = Box<Finish>(post, 0.5f, 4);
			f.spriteBrokenDestLevel1 = Art("finishBroken1");
			f.spriteBrokenDestLevel2 = Art("finishBroken2");
		}
		Particles("goalParticleSystem", finish);

		Hud();
		GameObject pause = Ui("PauseCanvas", null, typeof(Canvas), typeof(Animator), typeof(Pause));
		// The resume listener looks up the rabbit by name only when clicked, through Player(), so
		// a rabbit must exist at that moment.
		pause.GetComponent<Pause>().startButton = Btn("ResumeButton", pause, () => Player().togglePause()).GetComponent<Button>();
		Ui("GameOverCanvas", null, typeof(Canvas), typeof(Animator));
		levelGoal.scoreboardAnimator = Scoreboard();

		// Each tutorial card gets a Panel with Ok and Next buttons that have no listeners, and the
		// card's panel field points at it.
		foreach (string card in new[] { "TutorialCard_AutoJumpback", "TutorialCard_MissedStar" }) {
			GameObject g = Ui(card, null, typeof(Canvas), typeof(TutorialCard));
			GameObject panel = Ui("Panel", g);
			Btn("OkButton", panel);
			Btn("NextButton", panel);
			g.GetComponent<TutorialCard>().panel = panel;
		}

		GameObject bubble = Obj("gedankenblase", null, 2, 9.5f, typeof(Animator), typeof(ThoughtBubble));
		Obj("Letter", bubble, 0, 0, typeof(SpriteRenderer));
		// Both arrays hold 26 items, but the sprites are named letter0 to letter25 and the clips
		// letter1 to letter26.
		bubble.GetComponent<ThoughtBubble>().letterSprites = Arts("letter", 26);
		bubble.GetComponent<ThoughtBubble>().letterSounds = Clips("letter", 26);

		Obj("FPSCounter", null, 0, 0, typeof(GUIText), typeof(FPSCounter));
		// A 400-wide trigger lies 40 units below the course, and a chasm trigger lies at x -60
		// behind the start.
		Box<DeadTrigger>(Obj("deadTrigger", null, 0, -40, typeof(DeadTrigger)), 400, 4, true);
		Box<ChasmTrigger>(Obj("chasmTrigger", null, -60, 0, typeof(ChasmTrigger)), 4, 10, true);
	}

	static Player Player() { return GameObject.Find("rabbit").GetComponent<Player>(); }

	static void Rabbit(ParticleEffectsHelper fx)
	{
		// AudioSource is listed twice, giving the rabbit two separate sources.
		GameObject rabbit = Obj("rabbit", null, 0, 0, typeof(Rigidbody2D), typeof(Animation), typeof(AudioSource), typeof(AudioSource),
			typeof(Player), typeof(Emotions), typeof(ThemeSwitcher), typeof(MenuGUI), typeof(RandomFunEngine), typeof(StarOverjumpDetector), typeof(globalSounds));
		rabbit.tag = "Player";
		// The rabbit's own collider is a solid 2 by 3 box, and its body has mass 2.
		Box<Rigidbody2D>(rabbit, 2, 3).mass = 2;

		// Body parts nest as rabbit, body_complete, upper_body, then arm_right with its hand, body
		// and head, so the drink and food objects hang under the right hand.
		GameObject upper = Obj("upper_body", Obj("body_complete", rabbit, 0, 0), 0, 0.5f);
		GameObject hand = Obj("hand_right_open", Obj("arm_right", upper, 0.8f, 0), 0.2f, 0);
		Obj("DrinkMilk", hand, 0, 0);
		Obj("DrinkElixir", hand, 0, 0);
		GameObject body = Obj("body", upper, 0, 0);
		Obj("body_thin", body, 0, 0, typeof(SpriteRenderer));
		Obj("body_middle", body, 0, 0, typeof(SpriteRenderer));
		Obj("body_fat", body, 0, 0, typeof(SpriteRenderer));
		fx.headElixir = Particles("headElixir", Obj("head", upper, 0, 1));

		// Three trigger detectors surround the rabbit: feet 1.5 below the centre, head 1.8 above,
		// and a small stair box ahead at (1.3, -1.2).
		GameObject feet = Obj("groundedDetector", rabbit, 0, -1.5f, typeof(ParticleSystem), typeof(Renderer), typeof(GroundHitDectector));
		Box<GroundHitDectector>(feet, 1, 0.5f, true);
		Box<HeadTouchDetector>(Obj("headDetector", rabbit, 0, 1.8f, typeof(HeadTouchDetector)), 1, 0.5f, true);
		Box<StairDetector>(Obj("stairDetector", rabbit, 1.3f, -1.2f, typeof(StairDetector)), 0.4f, 0.4f, true);

		Player player = rabbit.GetComponent<Player>();
		player.foodEatingSprite = Obj("foodEatingSprite", hand, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		player.foodEatingSpriteLeft = Obj("foodEatingSpriteLeft", upper, -0.8f, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		player.magicballCollectingSound = Clip("magicballCollecting");
		player.elixirCollectingSound = Clip("elixirCollecting");
		player.milkCollectingSound = Clip("milkCollecting");
		player.startCollectingSound = new[] { Clip("foodCollecting"), Clip("eating") };
		player.moanSound = Clips("moan", 2);
		player.backJumpSound = Clip("backJump");
		player.doNothingSound = Clip("doNothing");
		player.reachedGoalSound = Clip("reachedGoal");
		player.enterBigProblemSound = Clips("enterBigProblem", 2);
		player.leaveBigProblemSound = Clip("leaveBigProblem");
		player.missedStarSound = Clip("missedStar");
		// Nine soundtrack clips, each 60 seconds long.
		player.soundtrack = Clips("soundtrack", 9, 60);
		player.levelStartSound = Clip("levelStart");
		player.levelEndSound = Clip("levelEnd", 2);
		player.jumpSound = Clips("jump", 2);
		// The magic ball is a light 0.05 prefab tagged "magicball", and the two drinks weigh 1 and
		// stay untagged; their break sounds are set on the Drink component after creation.
		player.bombPrefab = Thrown("magicBall", "magicball", 0.05f, typeof(Animator), typeof(Bomb), typeof(MagicBall));
		player.milkPrefab = Thrown("milkBottle", "Untagged", 1, typeof(Drink));
		player.elixirPrefab = Thrown("elixirBowl", "Untagged", 1, typeof(Drink));
		player.milkPrefab.GetComponent<Drink>().glassSound = Clip("bottleBreak");
		player.elixirPrefab.GetComponent<Drink>().glassSound = Clip("bowlBreak");

		Emotions emotions = rabbit.GetComponent<Emotions>();
		emotions.bodyStates = Arts("body", 10);
		emotions.hamburgerSprite = Art("hamburger");
		emotions.chocolateSprite = Art("chocolate");
		// An empty array is assigned, not left null.
		emotions.animationAudio = new AudioClip[0];

		RandomFunEngine fun = rabbit.GetComponent<RandomFunEngine>();
		// Fun pairs an animation name with that many clips named after it; Fun("drinkMilk", 3)
		// gives drinkMilk1 to drinkMilk3.
		fun.randomSounds = new[] { Fun("talk", 2), Fun("eatHamburger", 2), Fun("naughty", 1), Fun("eatChocolate", 2), Fun("drinkMilk", 3),
			Fun("blablazunge", 2), Fun("hi5", 1), Fun("laughing", 1), Fun("gameOver", 2) };
		fun.touchSounds = new[] { Fun("laughing", 1), Fun("twinkle", 1), Fun("angry", 1), Fun("ahh", 1), Fun("ohh", 1), Fun("talk", 1) };
		fun.touchAtForceStopSounds = new[] { Fun("laughing", 1), Fun("twinkle", 1), Fun("naughty", 1), Fun("lookaround3t", 1), Fun("talk", 1) };
		fun.startSoundClips = Clips("start", 2);

		rabbit.GetComponent<MenuGUI>().clickSound = Clip("click", 0.2f);
		rabbit.GetComponent<globalSounds>().woodBreakSounds = Clips("woodBreak", 2);
		rabbit.GetComponent<globalSounds>().cartonSound = Clip("cartonBreak");
	}

	static void Hud()
	{
		GameObject hud = Ui("HUDCanvas", null, typeof(Canvas), typeof(Animator), typeof(AudioSource), typeof(HUD));
		hud.GetComponent<HUD>().clickSound = Clip("click", 0.2f);
		// The same control buttons are built once under each side, so a Host path tells them apart
		// by the side's name or by a [n] index.
		foreach (string side in new[] { "CtrlButtonsR", "CtrlButtonsL" }) {
			GameObject ctrl = Ui(side, hud, typeof(Canvas));
			Txt("MagicBallText", Btn("MagicBallButton", ctrl));
			Txt("ElixirText", Btn("ElixirButton", ctrl));
			Btn("JumpButton", ctrl);
			Txt("JumpBackCounterTxt", Btn("JumpbackButton", ctrl));
			Txt("PooText", Btn("PooButton", ctrl));
		}
		Btn("GoButton", hud);
		Btn("FunStuffButton", hud);
		Txt("TextLevelName", Ui("LevelStartPanel", hud));
		Btn("PauseButton", hud);
		Ui("Logo", hud, typeof(Image));
		Ui("FunLogo", hud, typeof(Image));
	}

	static Animator Scoreboard()
	{
		// The Scoreboard object is only a parent; the canvas under it carries the menu, Animator
		// and audio.
		GameObject board = Ui("ScoreboardCanvas", Ui("Scoreboard", null), typeof(Canvas), typeof(Animator), typeof(AudioSource), typeof(ScoreboardMenu));
		ScoreboardMenu menu = board.GetComponent<ScoreboardMenu>();
		menu.clickSound = Clip("click", 0.2f);
		menu.letsSeeSounds = Clips("letsSee", 2);
		menu.sounds3Stars = Clips("threeStars", 2);
		menu.sounds2Stars = Clips("twoStars", 2);
		menu.sounds1Stars = Clips("oneStar", 2);
		menu.sounds0Stars = Clips("noStars", 2);
		menu.plopSound = Clip("plop");
		menu.starRainSound = Clip("starRain");
		GameObject panel = Ui("ScoreboardPanel", board);
		Txt("Time", panel);
		Txt("ResultText", panel);
		GameObject buttons = Ui("ButtonPanel", panel);
		Btn("RepeatButton", buttons);
		Btn("NextLevelButton", buttons);
		Btn("LevelSelectButton", buttons);
		GameObject playButtons = Ui("ButtonPlayPanel", panel);
		// RepeatButton also exists under ButtonPanel, so there are two objects with that name.
		Btn("RepeatButton", playButtons);
		Btn("BackButton", playButtons);
		GameObject wife = Ui("WifePanel", board);
		// The four faces start with their images disabled.
		foreach (string face in new[] { "angry", "soso", "smiling", "laughing" }) Ui(face, wife, typeof(Image)).GetComponent<Image>().enabled = false;
		GameObject effects = Ui("ParticleCanvas", board);
		foreach (string effect in new[] { "EffectStar1", "EffectStar2", "EffectStar3", "EffectWife" }) Particles(effect, effects);
		return board.GetComponent<Animator>();
	}

	/* ---------- World{w}Level{l}: a short course ---------- */

	static void PlayLevel(int world, int level)
	{
		// The 400-wide ground is centred at x 30, spanning -170 to 230. Pieces follow every 3
		// units from x 5 to 61, before the goal at 66.
		PlayCommon(world, level, 66);
		Box<BoxCollider2D>(Obj("ground", null, 30, -6.6f), 400, 10).gameObject.tag = "ground";
		StarPiece("star", 5, 0);
		GlassPiece("glass", 9, 0);
		WoodPiece("wood", 13, 0);
		PowerupPiece("powerup_poo", 16, 0);
		StarPiece("star", 19, 0);
		Special("box", 22, 0);
		PowerupPiece("powerup_elixir", 25, 0);
		// Box returns the Food component, and its GetComponent gives the sprite renderer that
		// shows the carrot.
		Box<Food>(Obj("food", null, 28, 0, typeof(SpriteRenderer), typeof(Food)), 1, 1).GetComponent<SpriteRenderer>().sprite = Art("carrot");
		SoundTrigger talk = Box<SoundTrigger>(Obj("soundTrigger", null, 31, 0, typeof(SoundTrigger)), 1, 6, true);
		talk.soundClip = Clip("talkHere", 1);
		Special("barrel", 34, 0);
		PowerupPiece("powerup_magicBall", 37, 0);
		// This trigger is marked as the entering one.
		Box<BigProblemTrigger>(Obj("bigProblemTrigger", null, 40, 0, typeof(BigProblemTrigger)), 1, 6, true).isEnterBigProblem = true;
		StonePiece("stone", 43, 0);
		Special("carton1", 46, 0);
		StarPiece("star", 49, 0);
		Special("pillar_long", 52, 0);
		Box<LetterTrigger>(Obj("letterTrigger", null, 55, 0, typeof(LetterTrigger)), 1, 6, true).letterID = 1;
		Box<woodRandom>(Obj("woodRandom", null, 58, 0, typeof(SpriteRenderer), typeof(woodRandom)), 1, 2).breakingSound = Clips("woodBreak", 1);
		Box<BoxCollider2D>(Obj("drink", null, 61, 3, typeof(Rigidbody2D), typeof(Drink)), 0.6f, 0.6f).GetComponent<Drink>().glassSound = Clip("bottleBreak");

		// The wood piece is created at (0, 0, 1) with no parent and then reparented with false, so
		// it keeps that local position and ends at (90, 0, 1), past the goal.
		GameObject far = Obj("farStructure", null, 90, 0, typeof(SleepAndAwake));
		WoodPiece("farWood", 0, 0).transform.SetParent(far.transform, false);
		Obj("supportStructure", null, 64, -1, typeof(SupportStructureDestroyer));
		Box<Rigidbody2D>(Obj("vehicle", null, -20, 0, typeof(Rigidbody2D), typeof(HingeJoint2D), typeof(Vehicle)), 2, 1);
	}

	/* ---------- levelEditor: the editor over the play scene's objects ---------- */

	static void LevelEditorScene()
	{
		// The editor reuses the play scene with world -1 and a goal at 30. The ground pieces at 0
		// and 54.9 are 49.9 wide, so they span -24.95 to 24.95 and 29.95 to 79.85, leaving a
		// 5-unit gap.
		PlayCommon(-1, 1, 30);
		GroundPiece("LEForeground", 0);
		GroundPiece("LEForeground", 54.9f);
		GameObject switcher = Obj("ThemeSwitcher", null, 0, 0, typeof(ThemeSwitcher));
		// LoadingCanvas has to exist before the BackEnd below looks it up by name.
		Ui("LoadingCanvas", null, typeof(Canvas));
		EditorHint();
		Manipulation();

		GameObject canvas = Ui("LevelEditorCanvas", null, typeof(Canvas), typeof(AudioSource), typeof(SettingsMenu), typeof(BackEnd), typeof(LevelUpload), typeof(ScreenshotTaker), typeof(LevelEditor));
		BackEnd backEnd = canvas.GetComponent<BackEnd>();
		backEnd.serverURL = ServerURL;
		backEnd.loadingCanvas = GameObject.Find("LoadingCanvas").GetComponent<Canvas>();
		LevelEditor editor = canvas.GetComponent<LevelEditor>();
		editor.stopLEsprite = Art("stop");
		// Shapes gives ten names per material, each built as a prefab, matching the ten Item
		// buttons whose listeners call placeWood(0) through placeWood(9).
		editor.woodPrefabs = Shapes("wood").Select(n => WoodPiece(n, 0, 0, true)).ToArray();
		editor.glassPrefabs = Shapes("glass").Select(n => GlassPiece(n, 0, 0, true)).ToArray();
		editor.stonePrefabs = Shapes("stone").Select(n => StonePiece(n, 0, 0, true)).ToArray();
		editor.powerUpPrefabs = new[] { "powerup_poo", "powerup_elixir", "powerup_magicBall" }.Select(n => PowerupPiece(n, 0, 0, true)).ToArray();
		// Six special prefabs plus one ground prefab make seven, matching the seven buttons of
		// SpecialsItems; "pillar_short" falls through to the 2-tall pillar.
		editor.specialsPrefabs = new[] { "barrel", "box", "carton1", "carton2", "pillar_long", "pillar_short" }.Select(n => Special(n, 0, 0, true))
			.Concat(new[] { GroundPiece("LEForeground", 0, true) }).ToArray();
		editor.starPrefab = StarPiece("star", 0, 0, true);

		GameObject items = Ui("ItemButtons", canvas);
		Btn("WoodButton", items);
		Btn("GlassButton", items);
		Btn("StoneButton", items);
		Btn("PowerupButton", items);
		Btn("SpecialsButton", items);
		Btn("LEMenuButton", items);
		ItemPanel("PanelWoodItems", items, 10, i => editor.placeWood(i));
		ItemPanel("PanelGlassItems", items, 10, i => editor.placeGlass(i));
		ItemPanel("PanelStoneItems", items, 10, i => editor.placeStone(i));
		ItemPanel("PanelPowerupItems", items, 3, i => editor.placePowerup(i));
		GameObject specials = ItemPanel("SpecialsItems", items, 7, i => editor.placeSpecialStructure(i));
		// The star and goal buttons go into the specials panel after Item0 to Item6.
		Btn("StarButton", specials, editor.placeStar);
		Btn("GoalButton", specials, editor.placeLevelGoal);
		GameObject navigation = Ui("CameraNavigationButtons", canvas);
		navigation.transform.position = new Vector3(100, 80, 0);
		Btn("CamCtrlLeft", canvas).tag = "camctrlbtn";
		Btn("CamCtrlRight", canvas).tag = "camctrlbtn";

		GameObject subMenus = Ui("LESubMenus", Ui("LEActionPanel", canvas));
		Btn("QuitButton", subMenus);
		Btn("RunPhyButton", subMenus);
		Btn("RunLEButton", subMenus);
		Btn("SubmitButton", subMenus);
		Btn("ClearAllButton", subMenus);
		GameObject back = Ui("BackPanel", subMenus);
		Btn("BtnClose", back);
		// Host's "type" command fires onEndEdit, so these listeners receive the typed level name
		// and info.
		Ui("LevelName", back, typeof(InputField)).GetComponent<InputField>().onEndEdit.AddListener(editor.saveLevelName);
		Ui("LevelInfo", back, typeof(InputField)).GetComponent<InputField>().onEndEdit.AddListener(editor.saveLevelInfo);
		// Eight soundtrack toggles, four background toggles and three screenshot slots, each slot
		// with its own image and two buttons.
		for (int i = 1; i <= 8; i++) Ui("ToggleLESoundTrack" + i, back, typeof(Toggle));
		for (int i = 1; i <= 4; i++) Ui("ToggleLEBackground" + i, back, typeof(Toggle));
		for (int i = 1; i <= 3; i++) {
			GameObject shot = Ui("Screenshot" + i, back, typeof(Screenshot));
			Ui("PlaceHolderScreenShot", shot, typeof(Image));
			Btn("BtnScreenshot", shot);
			Btn("BtnDeleteScreenshot", shot);
		}
		canvas.GetComponent<AudioSource>().clip = Clip("click", 0.2f);
	}

	static string[] Shapes(string material)
	{
		// The last entry gives plain names such as "woodFab".
		return new[] { "_circleFab", "_frameFab", "_hexagonFab", "_rect1by2Fab", "_rect1by10Fab", "_rightangledTriangleFab", "_ringFab", "_squareFab", "_triangleFab", "Fab" }
			.Select(s => material + s).ToArray();
	}

	static GameObject ItemPanel(string name, GameObject parent, int count, Action<int> place)
	{
		GameObject panel = Ui(name, parent);
		for (int i = 0; i < count; i++) {
			// Copying i keeps each button's own index; the shared loop variable would give every
			// listener the value of count.
			int item = i;
			Btn("Item" + i, panel, () => place(item));
		}
		return panel;
	}

	static void EditorHint()
	{
		GameObject hint = Ui("LevelEditorHint", null, typeof(Canvas), typeof(LevelEditorHint));
		GameObject panel = Ui("HintPanel", hint);
		Ui("ActivityIndicator", Ui("ActivityIndicatorFrame", panel), typeof(Image));
		GameObject missing = Ui("TextMissingElements", panel, typeof(Text));
		Txt("TextNumberStars", missing);
		Txt("TextNumberGoals", missing);
		Txt("TextCustom", panel);
		Btn("BtnHideHint", panel);
		Btn("ContinueButton", panel);
		Btn("CancelButton", panel);
	}

	static void Manipulation()
	{
		// Only the delete and add-foreground buttons get listeners; rotate and the size buttons
		// get none.
		GameObject canvas = Ui("LevelEditorObjectsManipulationCanvas", null, typeof(Canvas), typeof(LevelEditorObjectManipulation));
		LevelEditorObjectManipulation manipulation = canvas.GetComponent<LevelEditorObjectManipulation>();
		Btn("DeleteButton", canvas, manipulation.deleteObj);
		Btn("RotateButton", canvas);
		Btn("SizePlusButton", canvas);
		Btn("SizeMinusButton", canvas);
		Btn("AddForegroundButton", canvas, manipulation.placeBaseLineNoOffset);
	}

	/* ---------- mainMenu: content pages, settings, login and the level browser ---------- */

	static void MainMenu()
	{
		Obj("EventSystem", null, 0, 0, typeof(EventSystem));
		// Here MenuGUI sits on the camera, and the sound icon it switches is a separate UI object
		// at the scene root.
		GameObject mainCamera = Obj("Main Camera", null, 0, 0, typeof(Camera), typeof(MenuGUI));
		mainCamera.tag = "MainCamera";
		MenuGUI menu = mainCamera.GetComponent<MenuGUI>();
		menu.clickSound = Clip("click", 0.2f);
		menu.soundOnIcon = Art("soundOn");
		menu.soundOffIcon = Art("soundOff");
		menu.soundIcon = Ui("SoundIcon", null, typeof(Image)).GetComponent<Image>();
		Obj("CameraA", null, 0, 0, typeof(Camera), typeof(AudioSource));
		RandomSky sky = Obj("randomSky", null, 0, 0, typeof(MeshRenderer), typeof(RandomSky)).GetComponent<RandomSky>();
		sky.isMenu = true;
		sky.materials = new[] { new Material("skyBlue1"), new Material("skyBlue2") };
		sky.materials_skygreen = new[] { new Material("skyGreen1"), new Material("skyGreen2") };
		sky.materials_skypink = new[] { new Material("skyPink1"), new Material("skyPink2") };
		Particles("Dust 02");
		Obj("ThemeSwitcher", null, 0, 0, typeof(ThemeSwitcher));

		GameObject settings = Obj("Settings", null, 0, 0, typeof(AudioSource), typeof(SettingsMenu));
		// The menu's SettingsMenu is flagged as the settings menu, unlike the one on the editor
		// canvas, which keeps its default.
		settings.GetComponent<SettingsMenu>().isSettingsMenu = true;

		GameObject content = Ui("ScrollableContentCanvas", null, typeof(Canvas), typeof(ContentPage));
		Ui("Scrollbar", content, typeof(Scrollbar));
		GameObject view = Ui("ScrollView", Ui("ContentPanel", content), typeof(ScrollRect));
		// These four pages are empty parents; only the settings and all-levels pages carry
		// controls.
		foreach (string page in new[] { "CreditsCanvas", "SocialMediaCanvas", "MainCanvas", "ExtrasCanvas" }) Ui(page, view);
		GameObject settingsPage = Ui("SettingsCanvas", view);
		Ui("LEButtonSizeSlider", settingsPage, typeof(Slider));
		Ui("ToggleLeftHander", settingsPage, typeof(Toggle));
		Ui("ToggleRightHander", settingsPage, typeof(Toggle));
		Btn("ButtonSizeTestButton", settingsPage);
		GameObject levels = Ui("AllLevelsCanvas", view);
		GameObject browser = Ui("LevelList", levels, typeof(BackEnd), typeof(LevelSearch));
		browser.GetComponent<BackEnd>().serverURL = ServerURL;
		// The list entry is a prefab whose three text children are parented under it, and
		// LevelSearch keeps it as its button template.
		GameObject entry = Engine.Prefab("LevelSelectionButton", typeof(RectTransform), typeof(Image), typeof(Button));
		foreach (string text in new[] { "LevelCreatorTxt", "LevelNameTxt", "LevelInfoTxt" }) Txt(text, entry);
		browser.GetComponent<LevelSearch>().levelSelectionButton = entry;

		// The login canvas has its own BackEnd, so the menu holds two BackEnds, each given
		// ServerURL.
		GameObject login = Ui("LoginCanvas", null, typeof(Canvas), typeof(BackEnd), typeof(Login));
		login.GetComponent<BackEnd>().serverURL = ServerURL;
		Login logic = login.GetComponent<Login>();
		GameObject loginPanel = Ui("LoginPanel", login);
		Ui("LoginUsername", loginPanel, typeof(InputField));
		Ui("LoginPassword", loginPanel, typeof(InputField));
		Txt("ErrorTxt", loginPanel);
		Btn("LoginButton", loginPanel, logic.login);
		Btn("CancelButton", loginPanel, logic.cancel);
		Btn("RegisterButton", loginPanel, logic.showRegister);
		Btn("ForgotPasswordButton", loginPanel, logic.showForgetPassword);
		GameObject register = Ui("RegisterPanel", login);
		Txt("ErrorTxt", register);
		Btn("CancelButton", register, logic.cancel);
		// Three CancelButtons now exist under the login canvas, all calling cancel, so a Host path
		// must name the panel or use an index.
		Btn("CancelButton", Ui("ForgotPasswordPanel", login), logic.cancel);
		// The logout button is created at the scene root, outside the login canvas.
		Btn("LogoutButton", null, logic.logout);
	}

	/* ---------- cutscene ---------- */

	static void Cutscene()
	{
		Obj("EventSystem", null, 0, 0, typeof(EventSystem));
		Obj("Main Camera", null, 0, 0, typeof(Camera)).tag = "MainCamera";
		CutSceneGUI gui = Obj("CutScene", null, 0, 0, typeof(AudioSource), typeof(CutSceneGUI)).GetComponent<CutSceneGUI>();
		gui.cutSceneSpeech = Clip("cutSceneSpeech", 3);
		gui.clickSound = Clip("click", 0.2f);
		GameObject canvas = Ui("Canvas", null, typeof(Canvas));
		// The main button loads level 1 directly, while the skip button goes through
		// loadLevelClick.
		Btn("Button", canvas, () => gui.loadLevel(1));
		Btn("SkipButton", canvas, gui.loadLevelClick);
	}
}
