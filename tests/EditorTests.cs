/*
 * Drives the level editor scene through the text commands given to Run (load, click, mouse down,
 * move and up, type, call, frames, seconds) and checks scene objects, the camera, PlayerPrefs and
 * the level.txt under dataPath. The constants and small helpers at the top build those command
 * strings, so a renamed panel or button needs changing in one place. Most tests start with
 * Editor(), act, assert and finish with Clean(), which fails on a script error or on any host
 * complaint in the log. Tests that preset a level write level.txt before Editor(), and save checks
 * read the same file after a run. Numbers are put into commands with the invariant culture so that
 * a command reads the same under any current culture.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level editor's jobs, driven as a user drives them: item panels, the mouse on placed objects,
// the manipulation buttons, the camera buttons and the menu's run, stop and clear buttons.
public class EditorTests : GameTest
{
	/// <summary>
	/// Hierarchy path prefixes for the item buttons, the action menu's submenus and the
	/// manipulation buttons; each ends in a slash so a child name can be appended directly.
	/// </summary>
	const string Items = "LevelEditorCanvas/ItemButtons/";
	const string Menu = "LevelEditorCanvas/LEActionPanel/LESubMenus/";
	const string Manip = "LevelEditorObjectsManipulationCanvas/";

	/// <summary>
	/// The file a run writes and that a test writes beforehand to preset a level; several tests
	/// also read it back after a run.
	/// </summary>
	string LevelFile { get { return Path.Combine(dataPath, "level.txt"); } }
	static string Hint { get { return Get<Text>("LevelEditorHint/HintPanel/TextCustom").text; } }
	static bool Active(string path) { return Obj(path).activeInHierarchy; }
	static Vector3 Pos(string path) { return Obj(path).transform.position; }
	/// <summary>
	/// Ground pieces are found by their tag; a fresh editor has two, at x 0 and 54.9, as the ground
	/// tests show.
	/// </summary>
	static GameObject[] Ground { get { return GameObject.FindGameObjectsWithTag("baseline"); } }

	// No script errors, and the host found, and could press, everything a command named.
	static void Clean()
	{
		NoErrors();
		// Each log line is checked with StartsWith against every prefix, so any line that begins
		// with one of them, including any line beginning with "no ", fails the test.
		string[] complaints = { "refused: ", "not found: ", "no ", "unknown command: ", "missing arguments: ", "bad number: " };
		Assert.DoesNotContain(Engine.Log, l => complaints.Any(l.StartsWith));
	}

	/// <summary>
	/// Two frames pass before a test inspects the freshly loaded scene.
	/// </summary>
	void Editor() { Run("load levelEditor", "frames 2"); }
	/// <summary>
	/// LEMenuButton opens the action menu before its submenu button is clicked; the same button,
	/// pressed during a run, stops the run and returns to editing.
	/// </summary>
	void MenuClick(string button) { Run("click " + Items + "LEMenuButton", "frames 1", "click " + Menu + button, "frames 1"); }
	/// <summary>
	/// With the opening camera the circle lands at (11, -0.5): tests press it there, and a drag by
	/// (+3, +1) from 11.5, 0 ends with it at (14, 0.5).
	/// </summary>
	void PlaceWood() { Run("click " + Items + "WoodButton", "click " + Items + "PanelWoodItems/Item0", "frames 1"); }
	void Drag(float x, float y, float toX, float toY)
	{
		// Both points use the invariant culture so that 14.5 is sent with a dot even while
		// ALevelFileLoadsByTheRules has the current culture set to de-DE.
		string to = toX.ToString(CultureInfo.InvariantCulture) + " " + toY.ToString(CultureInfo.InvariantCulture);
		// The button is released at the target, so the object ends where the pointer stops.
		Run("mouse down " + x.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture), "mouse move " + to, "mouse up " + to);
	}

	// The numbers of the first level.txt line for that name.
	float[] Saved(string name)
	{
		// First throws when no line starts with the name and a semicolon, so a missing object
		// fails the test here.
		string line = File.ReadAllLines(LevelFile).First(l => l.StartsWith(name + ";"));
		// The name field is skipped; for the wood line below the eight numbers are position x, y,
		// z, three rotation angles and scale x, y: 14, 0.5, 1, 0, 0, 10, 1, 1.
		return line.Split(';').Skip(1).Select(s => float.Parse(s)).ToArray();
	}

	/* ---------- place items ---------- */

	[Fact]
	public void ItemPanelPlacesTheItemTenRightOfTheCamera()
	{
		Editor();
		Run("click " + Items + "WoodButton");
		Assert.True(Active(Items + "PanelWoodItems"));
		Run("click " + Items + "PanelWoodItems/Item0", "frames 1");
		Vector3 cam = Camera.main.transform.position;
		// The item is placed ten to the right of the camera at the camera's height, with z fixed
		// at 1.
		Assert.Equal(new Vector3(cam.x + 10, cam.y, 1), Pos("wood_circleFab(Clone)"));
		// A second click on the same category button closes its panel again.
		Run("click " + Items + "WoodButton");
		Assert.False(Active(Items + "PanelWoodItems"));
		Clean();
	}

	[Fact]
	public void AFourthStarIsRefusedWithAHint()
	{
		Editor();
		Run("click " + Items + "SpecialsButton");
		// Three placements stay under the limit, so no hint shows yet.
		for (int i = 0; i < 3; i++) Run("click " + Items + "SpecialsItems/StarButton");
		Assert.False(Active("LevelEditorHint/HintPanel"));
		Run("click " + Items + "SpecialsItems/StarButton", "frames 1");
		// The refused fourth star adds no object.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("star").Length);
		Assert.True(Active("LevelEditorHint/HintPanel"));
		Assert.Equal("You can only place 3 stars!", Hint);
		Clean();
	}

	// The scene's one goal is moved, never copied; deleting it hides it until it is placed again.
	[Fact]
	public void TheOneGoalIsRefusedTwiceAndDeletingItFreesThePlace()
	{
		Editor();
		// A fresh scene already has its goal, so the goal button only shows the hint.
		Run("click " + Items + "SpecialsButton", "click " + Items + "SpecialsItems/GoalButton");
		Assert.Equal("You can only place 1 goal!", Hint);
		Run("click LevelEditorHint/HintPanel/BtnHideHint");
		// The press at 31, 0 hits the scene's goal, which sits at x 30 as the saved goal line
		// shows; a goal gets only the delete button.
		Run("mouse down 31 0", "mouse up 31 0");
		Assert.True(Active(Manip + "DeleteButton"));
		Assert.False(Active(Manip + "RotateButton"));
		Assert.False(Active(Manip + "SizePlusButton"));
		Run("click " + Manip + "DeleteButton", "frames 1");
		Assert.False(Obj("levelGoal").activeSelf);
		// Deleting hides the goal with its children rather than destroying it.
		Assert.True(Exists("levelGoal/FinishElements"));
		Run("click " + Items + "SpecialsItems/GoalButton");
		Assert.True(Obj("levelGoal").activeSelf);
		// Placing it again reactivates the same object ten right of the camera.
		Assert.Equal(Camera.main.transform.position.x + 10, Pos("levelGoal").x);
		Clean();
	}

	// Ground joins the chain at its right end: from the specials panel with a gap of 5, from the
	// add button without; past x 2280 no more is placed.
	[Fact]
	public void GroundJoinsTheRightEndUntilTheMaximumLevelLength()
	{
		Editor();
		Run("click " + Items + "SpecialsButton", "click " + Items + "SpecialsItems/Item6", "frames 1");
		// 54.9 + 49.9 + 5 = 109.8: one ground width past the last piece plus the gap of 5, and the
		// camera moves to the new piece.
		Assert.Equal(54.9f + 49.9f + 5, Ground.Max(g => g.transform.position.x), 3);
		Assert.Equal(54.9f + 49.9f + 5, Camera.main.transform.position.x, 3);
		Run("click " + Manip + "AddForegroundButton", "frames 1");
		// 109.8 + 49.9 = 159.7, the next width with no gap.
		Assert.Equal(109.8f + 49.9f, Ground.Max(g => g.transform.position.x), 3);
		// The loop stops as soon as the hint panel shows; 60 presses are more than the level
		// length allows.
		for (int i = 0; i < 60 && !Active("LevelEditorHint/HintPanel"); i++) Run("click " + Manip + "AddForegroundButton");
		Assert.Equal("You've reached the maximum level length!", Hint);
		// Forty-three more pieces follow: 159.7 + 49.9 × 43 = 2305.4 is the last x.
		Assert.Equal(159.7f + 49.9f * 43, Ground.Max(g => g.transform.position.x), 1);
		// 47 = the 2 opening pieces + 1 from the specials panel + 1 from the first add press + 43
		// from the loop.
		Assert.Equal(47, Ground.Length);
		Clean();
	}

	/* ---------- select, drag, rotate, resize, delete ---------- */

	[Fact]
	public void DraggingMovesByThePointersTravelSelectsAndDeleteRemoves()
	{
		Editor();
		PlaceWood();
		// The pointer travels (+3, +1), so the circle goes from (11, -0.5) to (14, 0.5).
		Drag(11.5f, 0, 14.5f, 1);
		Assert.Equal(14, Pos("wood_circleFab(Clone)").x, 3);
		Assert.Equal(0.5f, Pos("wood_circleFab(Clone)").y, 3);
		Assert.True(Active(Manip + "DeleteButton"));
		Assert.True(Active(Manip + "RotateButton"));
		Assert.True(Active(Manip + "SizePlusButton"));
		// A press on empty sky deselects and hides the manipulation buttons.
		Run("mouse down 0 20", "mouse up 0 20");
		Assert.False(Active(Manip + "DeleteButton"));
		// The object is reselected at its new position before delete.
		Run("mouse down 14 0.5", "mouse up 14 0.5", "click " + Manip + "DeleteButton", "frames 1");
		Assert.False(Exists("wood_circleFab(Clone)"));
		Assert.False(Active(Manip + "DeleteButton"));
		Clean();
	}

	[Fact]
	public void RotateTurnsADegreeAFrameAndResizeStaysBetweenHalfAndTwoAndAHalf()
	{
		Editor();
		PlaceWood();
		// Selects the circle placed at (11, -0.5) so the manipulation calls act on it.
		Run("mouse down 11 -0.5", "mouse up 11 -0.5");
		string canvas = "call LevelEditorObjectsManipulationCanvas LevelEditorObjectManipulation ";
		// Thirty frames give 30 degrees; the five frames after endRotate show the turning has
		// stopped.
		Run(canvas + "startRotate", "frames 30", canvas + "endRotate", "frames 5");
		Transform wood = Obj("wood_circleFab(Clone)").transform;
		Assert.Equal(30, wood.localRotation.eulerAngles.z, 1);
		// Forty frames of growth and sixty of shrinking are enough to hit each bound, so the test
		// expects the exact limits 2.5 and 0.5; z stays 1.
		Run(canvas + "startSizePlus", "frames 40", canvas + "endSizePlus");
		Assert.Equal(new Vector3(2.5f, 2.5f, 1), wood.localScale);
		Run(canvas + "startSizeMinus", "frames 60", canvas + "endSizeMinus");
		Assert.Equal(new Vector3(0.5f, 0.5f, 1), wood.localScale);
		Clean();
	}

	// Ground pieces slide only sideways, between their neighbours, and only the last one gets buttons.
	[Fact]
	public void GroundPiecesDragWithinTheirNeighboursAndDeletingMovesTheCamera()
	{
		Editor();
		// The piece at x 54.9, the right one of the two opening pieces.
		GameObject last = Ground.First(g => g.transform.position.x > 50);
		// Dragging left and down leaves the piece at x 54.9, and the y stays at the ground height
		// -11.47 whatever the pointer's y.
		Run("mouse down 54.9 -5", "mouse move 44.9 -8");
		Assert.Equal(54.9f, last.transform.position.x, 3);
		Assert.Equal(-11.47f, last.transform.position.y, 3);
		Run("mouse move 74.9 -5");
		Assert.Equal(74.9f, last.transform.position.x, 3);
		// A move to 124.9 is not followed; the piece stays where the move to 74.9 left it.
		Run("mouse move 124.9 -5");
		Assert.Equal(74.9f, last.transform.position.x, 3);
		Run("mouse up 74.9 -5");
		Assert.True(Active(Manip + "DeleteButton"));
		Assert.False(Active(Manip + "RotateButton"));

		// Deselect with a press on the sky, then press the first piece at x 0.
		Run("mouse down 0 20", "mouse up 0 20", "mouse down 0 -5", "mouse up 0 -5");
		// The pressed first piece is tinted green, but no delete button shows for it.
		Assert.Equal(new Color(0.11f, 1f, 0f, 1f), Ground.First(g => g != last).GetComponent<SpriteRenderer>().color);
		Assert.False(Active(Manip + "DeleteButton"));

		Run("mouse down 74.9 -5", "mouse up 74.9 -5", "click " + Manip + "DeleteButton", "frames 1");
		Assert.Single(Ground);
		// Deleting the piece at 74.9 leaves one and puts the camera at 74.9 − 54.9 = 20.
		Assert.Equal(74.9f - 54.9f, Camera.main.transform.position.x, 3);

		// The nearest piece on the right bounds the drag, whichever of them was made first.
		File.WriteAllLines(LevelFile, new[] { "1;0;0", "LEForeground(Clone);214.6;-11.47;1;0;0;0;1;1", "LEForeground(Clone);140;-11.47;1;0;0;0;1;1" });
		Editor();
		// The press again starts on the opening piece at 54.9; after the release it is still at
		// 54.9.
		Run("mouse down 54.9 -5", "mouse move 100 -5", "mouse up 100 -5");
		Assert.Equal(new[] { 0f, 54.9f, 140f, 214.6f }, Ground.Select(g => g.transform.position.x).OrderBy(x => x));
		Clean();
	}

	/* ---------- camera ---------- */

	[Fact]
	public void CameraPansAndZoomsWithinBounds()
	{
		Editor();
		Vector3 start = Camera.main.transform.position;
		string editor = "call LevelEditorCanvas LevelEditor ";
		Run(editor + "cameraMoveRight true", "frames 200", editor + "cameraMoveRight false");
		float x = Camera.main.transform.position.x;
		// The camera stops at x 54.9; the 0.6 margin allows one step's overshoot below it.
		Assert.True(x <= 54.9f && x > 54.9f - 0.6f, "right stop " + x);
		Run(editor + "cameraMoveLeft true", "frames 200", editor + "cameraMoveLeft false");
		x = Camera.main.transform.position.x;
		Assert.True(x >= start.x && x < start.x + 0.6f, "left stop " + x);
		Run(editor + "cameraMoveUp true", "frames 10", editor + "cameraMoveUp false");
		// Ten frames move the camera up exactly 6, which is 0.6 a frame, the same margin as the
		// other checks.
		Assert.Equal(start.y + 6, Camera.main.transform.position.y, 3);
		Run(editor + "cameraMoveDown true", "frames 30", editor + "cameraMoveDown false");
		// Thirty frames down return it to the starting height, where it stops.
		Assert.True(Camera.main.transform.position.y >= start.y && Camera.main.transform.position.y < start.y + 0.6f);
		Run(editor + "cameraZoomOut true", "frames 30", editor + "cameraZoomOut false");
		float size = Camera.main.orthographicSize;
		// Zooming out stops at size 24 and zooming in at 5, each within one 0.6 step.
		Assert.True(size <= 24 && size > 24 - 0.6f, "zoom out stop " + size);
		Run(editor + "cameraZoomIn true", "frames 60", editor + "cameraZoomIn false");
		size = Camera.main.orthographicSize;
		Assert.True(size >= 5 && size < 5 + 0.6f, "zoom in stop " + size);
		Clean();
	}

	// While a camera button is held, a press on an object neither drags it nor keeps it selected.
	[Fact]
	public void CameraButtonsBlockDraggingAndDropTheSelection()
	{
		Editor();
		PlaceWood();
		Run("mouse down 11 -0.5", "mouse up 11 -0.5");
		Assert.True(Active(Manip + "DeleteButton"));
		// At the left bound the camera stays put while the button is held.
		Run("call LevelEditorCanvas LevelEditor cameraMoveLeft true", "frames 1");
		Assert.False(Active(Manip + "DeleteButton"));
		// A drag while the button is still held leaves the circle at x 11.
		Drag(11, -0.5f, 20, -0.5f);
		Assert.Equal(11, Pos("wood_circleFab(Clone)").x, 3);
		Assert.False(Active(Manip + "DeleteButton"));
		Run("call LevelEditorCanvas LevelEditor cameraMoveLeft false", "frames 1");
		Drag(11, -0.5f, 20, -0.5f);
		// With the button released the same drag moves it by 9, to x 20.
		Assert.Equal(20, Pos("wood_circleFab(Clone)").x, 3);
		Clean();
	}

	/* ---------- save, load, clear ---------- */

	[Fact]
	public void TestRunSavesTheLevelAndStopRebuildsIt()
	{
		Editor();
		PlaceWood();
		// Moves the circle by (+3, +1), from (11, -0.5) to (14, 0.5).
		Drag(11, -0.5f, 14, 0.5f);
		string canvas = "call LevelEditorObjectsManipulationCanvas LevelEditorObjectManipulation ";
		// Ten frames of rotation give the z angle of 10 found in the saved line.
		Run(canvas + "startRotate", "frames 10", canvas + "endRotate");
		MenuClick("RunLEButton");
		string[] lines = File.ReadAllLines(LevelFile);
		// Header fields are version, theme and soundtrack, as the other tests' headers 1;2;5 and
		// 1;0;3 show.
		Assert.Equal("1;0;0", lines[0]);
		Assert.StartsWith("levelGoal;", lines.Last());
		float[] wood = Saved("wood_circleFab(Clone)");
		Assert.Equal(8, wood.Length);
		// Values are rounded to two places so float noise from the rotation does not matter.
		Assert.Equal(new[] { 14f, 0.5f, 1f, 0f, 0f, 10f, 1f, 1f }, wood.Select(v => (float)System.Math.Round(v, 2)));
		// The two ground pieces are written under the name LEForeground without the (Clone)
		// suffix.
		Assert.Equal(2, lines.Count(l => l.StartsWith("LEForeground;")));

		// LEMenuButton during a run stops it; two frames let the editor rebuild the level.
		Run("click " + Items + "LEMenuButton", "frames 2");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Rabbit.isLevelEditorMode);
		// The rebuild leaves a single copy of the circle, not the edited one plus a loaded one.
		Assert.Single(Engine.FindAll("wood_circleFab(Clone)"));
		Transform rebuilt = Obj("wood_circleFab(Clone)").transform;
		Assert.Equal(14, rebuilt.position.x, 2);
		Assert.Equal(0.5f, rebuilt.position.y, 2);
		Assert.Equal(10, rebuilt.localRotation.eulerAngles.z, 1);
		Assert.Equal(2, Ground.Length);
		Clean();
	}

	// Header: theme and soundtrack; objects past x 2310 and unknown names are dropped; ground keeps its
	// own scale; the goal line moves the scene's goal. A device with a decimal comma reads and writes
	// the file as every other device does.
	[Fact]
	public void ALevelFileLoadsByTheRules()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The de-DE culture uses a decimal comma; the finally restores the old culture even when
		// an assertion throws.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { LoadAndSaveALevelFile(); } finally { CultureInfo.CurrentCulture = culture; }
	}

	void LoadAndSaveALevelFile()
	{
		Directory.CreateDirectory(dataPath);
		// The header sets theme 2 and soundtrack 5; 2400 lies past the x limit and teapot is not a
		// known name; the ground line asks for scale 3; the goal line gives z 0.
		File.WriteAllLines(LevelFile, new[] {
			"1;2;5",
			"wood_squareFab(Clone);20;1;1;0;0;45;2;1.5",
			"stone_circleFab(Clone);2400;0;1;0;0;0;1;1",
			"teapot;12;0;1;0;0;0;1;1",
			"star(Clone);12;0;1;0;0;0;1;1",
			"LEForeground(Clone);104.8;-11.47;1;0;0;0;3;3",
			"levelGoal;40;2;0;0;0;0;1;1" });
		Editor();
		Transform wood = Obj("wood_squareFab(Clone)").transform;
		Assert.Equal(new Vector3(20, 1, 1), wood.position);
		Assert.Equal(45, wood.localRotation.eulerAngles.z, 1);
		Assert.Equal(new Vector3(2, 1.5f, 1), wood.localScale);
		Assert.False(Exists("stone_circleFab(Clone)"));
		Assert.False(Exists("teapot"));
		Assert.Equal(new Vector3(12, 0, 1), Pos("star(Clone)"));
		// The file's scale of 3 is ignored for ground.
		Assert.Equal(Vector3.one, Obj("LEForeground(Clone)").transform.localScale);
		Assert.Equal(new Vector3(40, 2, 0), Pos("levelGoal"));
		Assert.Equal(2, PlayerPrefs.GetInt("BackGroundTheme"));
		Assert.Equal(5, PlayerPrefs.GetInt("Soundtrack"));
		MenuClick("RunLEButton");
		// The scale 1.5 is written back with a dot although the current culture is de-DE.
		Assert.EndsWith(";2;1.5", File.ReadAllLines(LevelFile).First(l => l.StartsWith("wood_squareFab(Clone);")));
		Clean();
	}

	[Fact]
	public void AFileOfANewerVersionKeepsThemeAndSoundtrackButStillPlacesObjects()
	{
		Directory.CreateDirectory(dataPath);
		// The header's version 2 is not supported, so theme 3 and soundtrack 4 are not applied
		// while the object line still is.
		File.WriteAllLines(LevelFile, new[] { "2;3;4", "glassFab(Clone);15;0;1;0;0;0;1;1" });
		Editor();
		Assert.True(Printed("FileNotSupported..."));
		Assert.Equal(0, PlayerPrefs.GetInt("BackGroundTheme"));
		Assert.Equal(0, PlayerPrefs.GetInt("Soundtrack"));
		Assert.True(Exists("glassFab(Clone)"));
		Clean();
	}

	// A downloaded level starts its run in the editor's Start: a star on the rabbit's start is collected.
	[Fact]
	public void AStarOnTheStartOfAHandedLevelIsCollected()
	{
		string file = Path.Combine(dataPath, "level_1.txt");
		Directory.CreateDirectory(dataPath);
		// A star at x 50, the rabbit's run start, and one at 55.
		File.WriteAllLines(file, new[] { "1;0;0", "star(Clone);50;0;1;0;0;0;1;1", "star(Clone);55;0;1;0;0;0;1;1" });
		// This preference makes the editor load that file when the scene loads; three frames let
		// it start the run.
		PlayerPrefs.SetString("LevelEditorLoadLevel", file);
		Run("load levelEditor", "frames 3");
		// Only the star on the start is collected, so the other one is still in the scene.
		Assert.Equal(1, Rabbit.getCollectedStars());
		Assert.Single(Engine.FindAll("star(Clone)"));
		Clean();
	}

	[Fact]
	public void ClearAllAsksFirstAndContinueEmptiesTheLevel()
	{
		Directory.CreateDirectory(dataPath);
		File.WriteAllLines(LevelFile, new[] { "1;0;0", "wood_circleFab(Clone);12;0;1;0;0;0;1;1", "levelGoal;30;0;0;0;0;0;1;1" });
		Editor();
		// Gives the name a value so the clear can be seen emptying it.
		Run("type " + Menu + "BackPanel/LevelName Old name");
		MenuClick("ClearAllButton");
		Assert.Equal("Erasing the complete Level can not be undone.", Hint);
		Assert.True(Active("LevelEditorHint/HintPanel/ContinueButton"));
		Run("click LevelEditorHint/HintPanel/CancelButton", "frames 2");
		Assert.False(Active("LevelEditorHint/HintPanel"));
		Assert.True(Exists("wood_circleFab(Clone)"));

		// After Cancel the submenu is still open, so ClearAllButton is clicked without reopening
		// the menu.
		Run("click " + Menu + "ClearAllButton", "click LevelEditorHint/HintPanel/ContinueButton", "frames 2");
		Assert.False(Exists("wood_circleFab(Clone)"));
		// No line has a semicolon, so the cleared file keeps neither the header nor any object
		// line.
		Assert.DoesNotContain(File.ReadAllLines(LevelFile), l => l.Contains(";"));
		Assert.Equal("", PlayerPrefs.GetString("LevelEditor_LevelName"));
		// Clearing leaves the two opening ground pieces.
		Assert.Equal(2, Ground.Length);
		Clean();
	}

	/* ---------- test runs ---------- */

	[Fact]
	public void PlayRunHandsTheLevelToTheRabbitAndStopReturnsToEditing()
	{
		Editor();
		// While editing the rabbit waits at x -20 and the HUD is hidden; a run moves the rabbit to
		// 50.
		Assert.Equal(-20, Pos("rabbit").x, 3);
		Assert.False(Active("HUDCanvas"));
		MenuClick("RunLEButton");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Rabbit.isLevelEditorMode);
		Assert.Equal(50, Pos("rabbit").x, 3);
		Assert.True(Active("HUDCanvas"));
		Assert.False(Active("HUDCanvas/PauseButton"));
		Assert.False(Active(Items + "WoodButton"));
		// After GoButton, 1.6 seconds pass before the rabbit's start flag is checked.
		Run("click HUDCanvas/GoButton", "seconds 1.6");
		Assert.True(Rabbit.isGameStart);

		Run("click " + Items + "LEMenuButton", "frames 2");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Rabbit.isLevelEditorMode);
		// Stopping puts the rabbit back at -20 and shows the item buttons again.
		Assert.Equal(-20, Pos("rabbit").x, 3);
		Assert.True(Active(Items + "WoodButton"));
		Clean();
	}

	// Three stars placed on one spot are three stars to collect.
	[Fact]
	public void StarsLeftOnOneSpotAreEachCollected()
	{
		Editor();
		// Pans the camera right for 74 frames so the stars are placed further along the level.
		Run("call LevelEditorCanvas LevelEditor cameraMoveRight true", "frames 74", "call LevelEditorCanvas LevelEditor cameraMoveRight false");
		Run("click " + Items + "SpecialsButton");
		// All three stars land on the same spot, ten right of the camera.
		for (int i = 0; i < 3; i++) Run("click " + Items + "SpecialsItems/StarButton");
		// The press at 31, 0 hits the goal and moves it 35 to the right, past the stars.
		Drag(31, 0, 66, 0);
		MenuClick("RunLEButton");
		Run("click HUDCanvas/GoButton", "seconds 6");
		// The result text asserted when the rabbit ran over all three stars.
		Assert.Equal("super good!", Get<Text>("ScoreboardPanel/ResultText").text);
		Clean();
	}

	// A physics run keeps the editor's view: no HUD, the rabbit stays, and stop reopens at the same place.
	[Fact]
	public void PhysicsRunLeavesTheRabbitAndStopKeepsTheCamera()
	{
		Editor();
		Run("call LevelEditorCanvas LevelEditor cameraMoveRight true", "frames 10", "call LevelEditorCanvas LevelEditor cameraMoveRight false");
		// The camera is panned and zoomed in first so that the kept view differs from the opening
		// one.
		Run("call LevelEditorCanvas LevelEditor cameraZoomIn true", "frames 6", "call LevelEditorCanvas LevelEditor cameraZoomIn false");
		Vector3 view = Camera.main.transform.position;
		float zoom = Camera.main.orthographicSize;
		MenuClick("RunPhyButton");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Rabbit.isLevelEditorRunPHY);
		Assert.False(Rabbit.isLevelEditorMode);
		Assert.False(Active("HUDCanvas"));
		// A physics run leaves the rabbit at its editing place, -20, yet still writes the level
		// file.
		Assert.Equal(-20, Pos("rabbit").x, 3);
		Assert.True(File.Exists(LevelFile));

		Run("click " + Items + "LEMenuButton", "frames 2");
		Assert.Equal(0, Time.timeScale);
		Assert.False(Rabbit.isLevelEditorRunPHY);
		Assert.Equal(view.x, Camera.main.transform.position.x, 3);
		Assert.Equal(zoom, Camera.main.orthographicSize, 3);
		// Stopping this run leaves no Camera_PosX preference behind.
		Assert.False(PlayerPrefs.HasKey("Camera_PosX"));
		Clean();
	}

	/* ---------- name, soundtrack, background ---------- */

	[Fact]
	public void TheLevelNameIsKeptAndShownOnTheHud()
	{
		Editor();
		Run("type " + Menu + "BackPanel/LevelName My level", "type " + Menu + "BackPanel/LevelInfo Jump twice");
		// Typing stores both fields in PlayerPrefs at once, before any run.
		Assert.Equal("My level", PlayerPrefs.GetString("LevelEditor_LevelName"));
		Assert.Equal("Jump twice", PlayerPrefs.GetString("LevelEditor_LevelInfo"));
		MenuClick("RunLEButton");
		// The HUD shows the name after the word Level.
		Assert.Equal("Level My level", Get<Text>("HUDCanvas/LevelStartPanel/TextLevelName").text);
		Run("click " + Items + "LEMenuButton", "frames 2");
		Assert.Equal("My level", Get<InputField>(Menu + "BackPanel/LevelName").text);
		Assert.Equal("Jump twice", Get<InputField>(Menu + "BackPanel/LevelInfo").text);
		Clean();
	}

	// The chosen soundtrack goes into the file's header and is what the editor level plays.
	[Fact]
	public void TheChosenSoundtrackIsSavedAndPlayed()
	{
		Editor();
		// Soundtrack 3 goes into the header as its third field.
		Run("call LevelEditorCanvas SettingsMenu SetSoundtrack 3", "frames 1");
		MenuClick("RunLEButton");
		Assert.Equal("1;0;3", File.ReadAllLines(LevelFile)[0]);
		Run("click HUDCanvas/GoButton", "seconds 1.6");
		// Index 3 plays as soundtrack4, and no other soundtrack is logged for the rabbit.
		Assert.True(Printed("sound rabbit: soundtrack4"));
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("sound rabbit: soundtrack") && l != "sound rabbit: soundtrack4");
		Run("click " + Items + "LEMenuButton", "frames 2");
		// After the stop, the fourth toggle shows the chosen track.
		Assert.True(Get<Toggle>(Menu + "BackPanel/ToggleLESoundTrack4").isOn);
		Clean();
	}

	[Fact]
	public void GreenAndPinkBackgroundsColourTheSkyAndSurviveATestRun()
	{
		Editor();
		Camera cam = Get<Camera>("CameraA");
		Color blue = cam.backgroundColor;
		Run("call LevelEditorCanvas SettingsMenu SetGreenSkyBG", "frames 1");
		// Green is theme 2 and pink theme 3; both set the sky camera's colour with alpha 0 and
		// swap the sky material.
		Assert.Equal(2, PlayerPrefs.GetInt("BackGroundTheme"));
		Assert.Equal(new Color(0.8784f, 0.996f, 0.7839f, 0f), cam.backgroundColor);
		Assert.StartsWith("skyGreen", Get<MeshRenderer>("randomSky").material.name);
		Run("call LevelEditorCanvas SettingsMenu SetPinkSkyBG", "frames 1");
		Assert.Equal(new Color(0.996f, 0.7839f, 0.97647f, 0f), cam.backgroundColor);
		Assert.StartsWith("skyPink", Get<MeshRenderer>("randomSky").material.name);

		MenuClick("RunLEButton");
		// The header carries pink's theme 3.
		Assert.Equal("1;3;0", File.ReadAllLines(LevelFile)[0]);
		Run("click " + Items + "LEMenuButton", "frames 2");
		Assert.Equal(new Color(0.996f, 0.7839f, 0.97647f, 0f), Get<Camera>("CameraA").backgroundColor);
		Assert.StartsWith("skyPink", Get<MeshRenderer>("randomSky").material.name);
		// After the stop pink is applied again and its toggle is on while the first is off.
		Assert.True(Get<Toggle>(Menu + "BackPanel/ToggleLEBackground3").isOn);
		Assert.False(Get<Toggle>(Menu + "BackPanel/ToggleLEBackground1").isOn);
		Run("call LevelEditorCanvas SettingsMenu SetBlueSkyBG", "frames 1");
		// The blue choice brings back the colour read before any change.
		Assert.Equal(blue, Get<Camera>("CameraA").backgroundColor);
		Clean();
	}

	// The theme dresses the background camera; the editing zoom stays.
	[Fact]
	public void TheSpaceBackgroundBlackensTheSkyAndKeepsTheZoom()
	{
		Editor();
		// The editing zoom is 15 before and after the space theme.
		Assert.Equal(15, Camera.main.orthographicSize);
		Run("call LevelEditorCanvas SettingsMenu SetSpaceBG", "frames 1");
		Assert.Equal(new Color(0, 0, 0), Get<Camera>("CameraA").backgroundColor);
		Assert.False(Obj("bushPlane").activeSelf);
		Assert.False(Obj("randomSky").activeSelf);
		Assert.Equal(15, Camera.main.orthographicSize);
		Clean();
	}

	/* ---------- screenshots ---------- */

	[Fact]
	public void AScreenshotSlotTakesShowsAndDeletesItsPicture()
	{
		Editor();
		Run("click " + Items + "LEMenuButton", "frames 1");
		string slot = Menu + "BackPanel/Screenshot2/";
		string file = Path.Combine(dataPath, "Screenshots", "Screenshot2.jpg");
		// Slot 2's picture is empty before the shot.
		Assert.Null(Get<Image>(slot + "PlaceHolderScreenShot").overrideSprite);
		Run("click " + slot + "BtnScreenshot", "frames 1");
		// The shot is saved under Screenshots as Screenshot2.jpg and shown in slot 2 only; slot 1
		// stays empty.
		Assert.True(File.Exists(file));
		Assert.NotNull(Get<Image>(slot + "PlaceHolderScreenShot").overrideSprite);
		Assert.Null(Get<Image>(Menu + "BackPanel/Screenshot1/PlaceHolderScreenShot").overrideSprite);
		// Deleting removes the file and clears the slot's picture.
		Run("click " + slot + "BtnDeleteScreenshot", "frames 1");
		Assert.False(File.Exists(file));
		Assert.Null(Get<Image>(slot + "PlaceHolderScreenShot").overrideSprite);
		Clean();
	}

	/* ---------- the goal in the saved file ---------- */

	// The deleted (hidden) goal is still the editor's goal: a run writes it, last, and does not fail.
	[Fact]
	public void ARunAfterDeletingTheGoalStillWritesIt()
	{
		Editor();
		// Selects the goal at 31, 0 and deletes it, which hides it.
		Run("mouse down 31 0", "mouse up 31 0", "click " + Manip + "DeleteButton", "frames 1");
		Assert.False(Obj("levelGoal").activeSelf);
		MenuClick("RunLEButton");
		Clean();
		// The hidden goal's line is still the last one and keeps its x of 30 and y of 0.
		Assert.StartsWith("levelGoal;30;0;", File.ReadAllLines(LevelFile).Last());
	}
}
