/*
 * Runs an in-scene level editor and test player that share one scene, using Time.timeScale as the
 * mode switch: 0 means editing, 1 means the level is running. Start restores saved settings and
 * camera, wires every UI button, then loads either the local level.txt or a level file named in
 * PlayerPrefs. The place methods drop prefabs in front of the camera, while Update pans and zooms
 * the camera from held-button flags and arrow or keypad keys, bounded by the rightmost baseline.
 * saveLevel and writeGOData write each object as a semicolon-separated line, and loadLevel parses
 * those lines back, choosing prefabs by name prefix. Leaving run mode saves nothing new; it
 * reloads the editor scene, whose Start reads the file again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

public class LevelEditor : MonoBehaviour
{

    #region Publics

    /// <summary>
    /// loadLevel maps saved name prefixes to fixed indices 0 to 9 of this array, and the glass and
    /// stone arrays use the same order, so the Inspector order must match that mapping.
    /// </summary>
    public GameObject[] woodPrefabs;
    public GameObject[] glassPrefabs;
    public GameObject[] stonePrefabs;
    /// <summary>
    /// loadLevel reads indices 0 to 2 of this array by name prefix.
    /// </summary>
    public GameObject[] powerUpPrefabs;
    /// <summary>
    /// loadLevel reads indices 0 to 6 by name prefix, and placeBaseLine always instantiates index 6
    /// as the baseline piece.
    /// </summary>
    public GameObject[] specialsPrefabs;
    public GameObject starPrefab;
    /// <summary>
    /// Start replaces the Inspector value with the scene object named "levelGoal". Its active state
    /// is what counts as "goal placed" in canPlayLevel and placeLevelGoal.
    /// </summary>
    public GameObject levelGoal;

    /// <summary>
    /// Put on the run/stop menu button when a run starts, so the same button then reads as stop.
    /// </summary>
    public Sprite stopLEsprite;

    #endregion

    #region Privates

    private GameObject hudcanvas;
    private GameObject pausecanvas;
    private GameObject scoreboard;

    private GameObject deadTrigger;
    private GameObject chasmTrigger;
    private GameObject cameraMovement;
    private GameObject rabbit;

    private GameObject panelWoodItems;
    private GameObject panelStoneItems;
    private GameObject panelGlassItems;
    private GameObject panelPowerupItems;
    private GameObject panelSpecialItems;
    private GameObject panelLESubMenus;

    private ScreenshotTaker screenshot;
    private Vector3 dragOrigin;


    private float dragSpeed = 2f;
    /// <summary>
    /// Set by the held camera buttons through the cameraMove methods; Update moves the camera on
    /// every frame while a flag is true.
    /// </summary>
    private bool canCameraMoveRight;
    private bool canCameraMoveLeft;
    private bool canCameraMoveUp;
    private bool canCameraMoveDown;

    private bool canCameraZoomIn;
    private bool canCameraZoomOut;
    /// <summary>
    /// minPosX and minPosY come from the camera's scene position in Start, taken before loadCamPos
    /// runs, so panning can never go left of or below where the scene starts.
    /// </summary>
    private float minPosX;
    private float minPosY;
    /// <summary>
    /// Recomputed on every frame in Update as the largest of the camera x and all baseline x
    /// values.
    /// </summary>
    private float maxPosX;

    /// <summary>
    /// Orthographic size bounds, set to 5 and 24 in Start and checked before each 0.6 zoom step.
    /// </summary>
    private float minZoom;
    private float maxZoom;

    /// <summary>
    /// True only when Start played a level file named under LevelEditorLoadLevel. Update uses it to
    /// pick which scoreboard buttons to show.
    /// </summary>
    private bool isLevelExternalLoaded;


    #endregion

    #region Constants

    /// <summary>
    /// Mirrors in Update whether any of the six held camera controls is active.
    /// </summary>
    public bool isCamearaManipulationActive;
    private LevelUpload levelUpload;
    private LevelEditorObjectManipulation objManipulation;

    /// <summary>
    /// placeBaseLine refuses to append once the rightmost baseline lies beyond this x. loadLevel
    /// uses its own limit of 2310 for every saved object.
    /// </summary>
    private const float MAX_PLACEPOS_X = 2280;

    #endregion

    #region MonobehaviourMethods

    // Use this for initialization
    void Start()
    {

        // The loading indicator belongs to the BackEnd component on this same GameObject.
        GetComponent<BackEnd>().disableLoadingIndicator();

        levelUpload = GetComponent<LevelUpload>();

        // saveLevelName and saveLevelInfo write these keys, so the text fields keep their contents
        // across the scene reloads that end each run.
        string levelName = PlayerPrefs.GetString("LevelEditor_LevelName", string.Empty);
        string levelInfo = PlayerPrefs.GetString("LevelEditor_LevelInfo", string.Empty);

        if (levelName.Length > 0)
            GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel/LevelName").GetComponent<InputField>().text = levelName;
        if (levelInfo.Length > 0)
            GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel/LevelInfo").GetComponent<InputField>().text = levelInfo;
        // GameObject.Find returns only active objects, so the goal must be active in the scene
        // when Start runs for this lookup to succeed.
        levelGoal = GameObject.Find("levelGoal");

        // Uniform scale for the editor button groups; it defaults to 1 when the player never set
        // it.
        float buttonSize = PlayerPrefs.GetFloat("LEButtonSize", 1);
        Vector3 leButtonSize = new Vector3(buttonSize, buttonSize, buttonSize);

        int gameControlSide = 0;
        // Defaults to 1. It is used as an index into the objects tagged camctrlbtn, so 0 or 1
        // picks which tagged object is destroyed and the other one stays.
        gameControlSide = PlayerPrefs.GetInt("GameControlSide", 1);

        DestroyImmediate(GameObject.FindGameObjectsWithTag("camctrlbtn")[gameControlSide], true);

        GameObject.Find("LevelEditorCanvas/ItemButtons").GetComponent<RectTransform>().localScale = leButtonSize;
        GameObject.Find("LevelEditorCanvas/CameraNavigationButtons").GetComponent<RectTransform>().localScale = leButtonSize;
        Vector3 newPos = GameObject.Find("LevelEditorCanvas/CameraNavigationButtons").GetComponent<RectTransform>().position;
        // Only side 0 scales the navigation group's position by the button size. For example,
        // position (100, 50) with size 1.5 becomes (150, 75), which keeps the larger group in
        // proportion to its anchor.
        if (gameControlSide == 0)
        {
            newPos.x *= leButtonSize.x;
            newPos.y *= leButtonSize.y;
        }
        GameObject.Find("LevelEditorCanvas/CameraNavigationButtons").GetComponent<RectTransform>().position = newPos;

        isCamearaManipulationActive = false;
        canCameraMoveRight = false;
        canCameraMoveLeft = false;
        canCameraMoveUp = false;
        canCameraMoveDown = false;

        objManipulation = GameObject.Find("LevelEditorObjectsManipulationCanvas").GetComponent<LevelEditorObjectManipulation>();

        // The limits are read from the camera before loadCamPos, so a camera position restored
        // after a physics run cannot widen the pan range.
        Camera.main.orthographicSize = 15;
        minPosX = Camera.main.transform.position.x;
        minPosY = Camera.main.transform.position.y;
        minZoom = 5;
        maxZoom = 24;

        // loadCamPos only changes the view when runPhyButton's stop branch saved it before
        // reloading. Otherwise the defaults leave the camera as it is.
        loadCamPos();

        // The rabbit enters editor mode and moves 20 left. makeGBBPlayReady later moves it 70
        // right, so play starts 50 right of its scene position.
        rabbit = GameObject.Find("rabbit");
        rabbit.GetComponent<Player>().isLevelEditorMode = true;
        Vector3 pos = rabbit.transform.position;
        pos.x -= 20;
        rabbit.transform.position = pos;

        hudcanvas = GameObject.Find("HUDCanvas");
        hudcanvas.SetActive(false);


        scoreboard = GameObject.Find("Scoreboard");
        scoreboard.SetActive(false);

        pausecanvas = GameObject.Find("PauseCanvas");
        pausecanvas.SetActive(false);

        // Freezing time stops physics so placed objects stay where they are put. The run and stop
        // handlers test this value to decide which mode they are in.
        Time.timeScale = 0.0f;

        panelLESubMenus = GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus");

        panelWoodItems = GameObject.Find("LevelEditorCanvas/ItemButtons/PanelWoodItems");
        panelStoneItems = GameObject.Find("LevelEditorCanvas/ItemButtons/PanelStoneItems");
        panelGlassItems = GameObject.Find("LevelEditorCanvas/ItemButtons/PanelGlassItems");
        panelPowerupItems = GameObject.Find("LevelEditorCanvas/ItemButtons/PanelPowerupItems");
        panelSpecialItems = GameObject.Find("LevelEditorCanvas/ItemButtons/SpecialsItems");

        Button quitBtn = GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/QuitButton").GetComponent<Button>();
        // Time.timeScale is global and carries over to the next scene, so it is set back to 1
        // before leaving to the main menu.
        quitBtn.onClick.AddListener(() =>
        {
            Time.timeScale = 1f;
            Application.LoadLevel("mainMenu");
        });


        Button woodBtn = GameObject.Find("LevelEditorCanvas/ItemButtons/WoodButton").GetComponent<Button>();
        // Each category button closes object manipulation and toggles its own panel.
        // disableItemPlaceButtons runs first in both branches, so at most one item panel is open
        // at a time.
        woodBtn.onClick.AddListener(() =>
        {
            objManipulation.disable();
            if (panelWoodItems.activeSelf)
            {
                disableItemPlaceButtons();
            }
            else
            {
                disableItemPlaceButtons();
                panelWoodItems.SetActive(true);
            }

        });


        Button glassBtn = GameObject.Find("LevelEditorCanvas/ItemButtons/GlassButton").GetComponent<Button>();
        glassBtn.onClick.AddListener(() =>
        {
            objManipulation.disable();
            if (panelGlassItems.activeSelf)
            {
                disableItemPlaceButtons();
            }
            else
            {
                disableItemPlaceButtons();
                panelGlassItems.SetActive(true);
            }

        });

        Button stoneBtn = GameObject.Find("LevelEditorCanvas/ItemButtons/StoneButton").GetComponent<Button>();
        stoneBtn.onClick.AddListener(() =>
        {
            objManipulation.disable();
            if (panelStoneItems.activeSelf)
            {
                disableItemPlaceButtons();
            }
            else
            {
                disableItemPlaceButtons();
                panelStoneItems.SetActive(true);
            }

        });


        Button powerupBtn = GameObject.Find("LevelEditorCanvas/ItemButtons/PowerupButton").GetComponent<Button>();
        powerupBtn.onClick.AddListener(() =>
        {
            objManipulation.disable();
            if (panelPowerupItems.activeSelf)
            {
                disableItemPlaceButtons();
            }
            else
            {
                disableItemPlaceButtons();
                panelPowerupItems.SetActive(true);
            }
        });

        Button specialBtn = GameObject.Find("LevelEditorCanvas/ItemButtons/SpecialsButton").GetComponent<Button>();
        specialBtn.onClick.AddListener(() =>
        {
            objManipulation.disable();
            if (panelSpecialItems.activeSelf)
            {
                disableItemPlaceButtons();
            }
            else
            {
                disableItemPlaceButtons();
                panelSpecialItems.SetActive(true);
            }
        });

        Button runPhyButton = GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/RunPhyButton").GetComponent<Button>();
        Button runLEButton = GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/RunLEButton").GetComponent<Button>();
        Button runstopLEBtn = GameObject.Find("LevelEditorCanvas/ItemButtons/LEMenuButton").GetComponent<Button>();

        // First press in edit mode: it hides the building UI, saves while time is still frozen so
        // the file holds the placed positions before physics moves anything, then switches to play
        // presentation and starts time. A press while running freezes time and reloads the editor
        // scene.
        runLEButton.onClick.AddListener(() =>
        {
            objManipulation.disable();
            if (Time.timeScale == 0.0f)
            {
                runstopLEBtn.GetComponent<Image>().sprite = stopLEsprite;

                woodBtn.gameObject.SetActive(false);
                glassBtn.gameObject.SetActive(false);
                stoneBtn.gameObject.SetActive(false);
                powerupBtn.gameObject.SetActive(false);
                runPhyButton.gameObject.SetActive(false);
                specialBtn.gameObject.SetActive(false);
                GameObject.Find("LevelEditorCanvas/CameraNavigationButtons").SetActive(false);

                disableItemPlaceButtons();
                saveLevel();
                makeGBBPlayReady();

                Text txtLevelName = GameObject.Find("HUDCanvas/LevelStartPanel/TextLevelName").GetComponent<Text>();
                // The play title comes from the stored level name, not from the text field, which
                // has already been written through saveLevelName.
                txtLevelName.text = "Level " + PlayerPrefs.GetString("LevelEditor_LevelName", string.Empty);

                Time.timeScale = 1f;
            }
            else
            {
                Time.timeScale = 0.0f;
                loadLevel();
                Application.LoadLevel("levelEditor");
            }
        });

        // A physics test run that, unlike runLEButton, keeps the camera navigation buttons and
        // HUD-free view and flags the rabbit with isLevelEditorRunPHY. It also skips
        // makeGBBPlayReady, so the rabbit is not moved.
        runPhyButton.onClick.AddListener(() =>
        {
            objManipulation.disable();
            if (Time.timeScale == 0.0f)
            {
                runstopLEBtn.GetComponent<Image>().sprite = stopLEsprite;

                rabbit.GetComponent<Player>().isLevelEditorRunPHY = true;
                rabbit.GetComponent<Player>().isLevelEditorMode = false;
                woodBtn.gameObject.SetActive(false);
                glassBtn.gameObject.SetActive(false);
                stoneBtn.gameObject.SetActive(false);
                powerupBtn.gameObject.SetActive(false);
                specialBtn.gameObject.SetActive(false);

                disableItemPlaceButtons();
                saveLevel();

                Time.timeScale = 1f;
            }
            else
            {
                // Save the Camera Position
                saveCamPos();
                
                Time.timeScale = 0.0f;
                loadLevel();
                Application.LoadLevel("levelEditor");
            }
        });

        runstopLEBtn.onClick.AddListener(() =>
        {
            // While running, this button acts as stop by invoking whichever run button started the
            // run, chosen by the rabbit's isLevelEditorRunPHY flag. In edit mode it toggles the
            // sub-menu panel.
            if (Time.timeScale == 1.0f)
            {
                // The Unity object check guards against a destroyed rabbit. In that case the
                // runLEButton path is taken.
                if (rabbit && rabbit.GetComponent<Player>().isLevelEditorRunPHY)
                {
                    runPhyButton.onClick.Invoke();
                }
                else
                {
                    runLEButton.onClick.Invoke();
                }
            }
            else
            {
                if (panelLESubMenus.activeSelf)
                    panelLESubMenus.SetActive(false);
                else
                {
                    disableItemPlaceButtons();
                    GameObject.Find("LevelEditorObjectsManipulationCanvas").GetComponent<LevelEditorObjectManipulation>().disable();
                    panelLESubMenus.SetActive(true);
                }
            }
        });

        Button backBtn = GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel/BtnClose").GetComponent<Button>();
        backBtn.onClick.AddListener(() =>
        {
            panelLESubMenus.SetActive(false);
        });

        Button submitBtn = GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/SubmitButton").GetComponent<Button>();
        submitBtn.onClick.AddListener(() =>
        {
            objManipulation.disable();
            // The upload starts only with three stars and an active goal. Otherwise canPlayLevel
            // shows a hint listing what is missing.
            if (canPlayLevel())
            {
                // The hint's quit button is disabled before the upload coroutine starts, so the
                // wait message cannot be dismissed during the upload.
                GameObject.Find("LevelEditorHint").GetComponent<LevelEditorHint>().disableQuitButton();
                GameObject.Find("LevelEditorHint").GetComponent<LevelEditorHint>().showHintCustom("Uploading Level... please wait..");
                StartCoroutine(levelUpload.uploadLevel());
            }
        });

        Button clearAll = GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/ClearAllButton").GetComponent<Button>();
        clearAll.onClick.AddListener(() =>
        {
            objManipulation.disable();
            // clearAllElements runs only if the player chooses continue in the confirmation
            // dialog.
            onContinueDelegate continueDlg = new onContinueDelegate(clearAllElements);
            GameObject.Find("LevelEditorHint").GetComponent<LevelEditorHint>().showContinueCancelCustomDlg("Erasing the complete Level can not be undone.", continueDlg);
        });


        // All item panels and the sub-menu start hidden.
        disableItemPlaceButtons();

        // A non-empty value is a level file path to play at once. An empty value makes loadLevel
        // fall back to level.txt.
        string levelServerFile = PlayerPrefs.GetString("LevelEditorLoadLevel", string.Empty);

        loadLevel(levelServerFile);
        if (levelServerFile.Length > 0)
        {
            // An externally loaded level is played, not edited, so the item and navigation
            // controls are removed before play starts.
            GameObject.Find("LevelEditorCanvas/ItemButtons").SetActive(false);
            GameObject.Find("LevelEditorCanvas/CameraNavigationButtons").SetActive(false);
            makeGBBPlayReady();

            Text txtLevelName = GameObject.Find("HUDCanvas/LevelStartPanel/TextLevelName").GetComponent<Text>();
            // The display name is stored under a key built from the file path followed by
            // "LevelName".
            txtLevelName.text = "Level " + PlayerPrefs.GetString(levelServerFile + "LevelName", string.Empty);

            Time.timeScale = 1f;
            isLevelExternalLoaded = true;
            // The goal receives the path of the loaded file as the level it belongs to.
            levelGoal.GetComponent<LevelGoal>().levelEditorLevel = levelServerFile;
        }

        // The key is cleared, so the next time the editor opens it loads the local level.txt
        // again.
        PlayerPrefs.SetString("LevelEditorLoadLevel", string.Empty);

    }

    /// <summary>
    /// Switches the scene from editing to normal play presentation, while the caller sets the time
    /// scale. The rabbit leaves editor mode and moves 70 right, and the camera size becomes 5 or 15
    /// depending on the rabbit's ZOOMOUTANDFUNSTUFF flag.
    /// </summary>
    private void makeGBBPlayReady()
    {
        rabbit.GetComponent<Player>().isLevelEditorMode = false;
        Vector3 pos = rabbit.transform.position;
        pos.x += 70;
        rabbit.transform.position = pos;

        if (rabbit.GetComponent<Player>().ZOOMOUTANDFUNSTUFF)
            Camera.main.orthographicSize = 5;
        else
            Camera.main.orthographicSize = 15;


        // The HUD must be activated first, because GameObject.Find on the next line finds only
        // active objects and could not reach the pause button inside an inactive canvas.
        hudcanvas.SetActive(true);
        GameObject.Find("HUDCanvas/PauseButton").SetActive(false);

        scoreboard.SetActive(true);

        pausecanvas.SetActive(true);
    }




    #endregion

    public void saveLevelName(string text)
    {
        // Start reads this key back into the LevelName field, and runLEButton builds the play
        // title from it.
        PlayerPrefs.SetString("LevelEditor_LevelName", text);
    }

    public void saveLevelInfo(string text)
    {
        PlayerPrefs.SetString("LevelEditor_LevelInfo", text);
    }

    /// <summary>
    /// Erases the whole level: it deletes every file in the Screenshots folder, clears the stored
    /// name and info, empties level.txt, and reloads the editor scene so it starts blank.
    /// </summary>
    public void clearAllElements()
    {
        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + "/Screenshots");
        FileInfo[] files = dir.GetFiles();

        PlayerPrefs.SetString("LevelEditor_LevelName", string.Empty);
        PlayerPrefs.SetString("LevelEditor_LevelInfo", string.Empty);


        foreach (FileInfo file in files)
        {
            file.Delete();
        }

        // The file is overwritten with one empty line rather than deleted. loadLevel then splits
        // that line into a single field, which matches neither the header nor the object case, so
        // nothing is created.
        if (File.Exists(Application.persistentDataPath + "/level.txt"))
        {
            StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/level.txt");
            writer.WriteLine(string.Empty);
            writer.Close();
        }

        loadLevel();

        Application.LoadLevel("levelEditor");
    }

    /// <summary>
    /// 
    /// Checks if the Stars and the Goal are already placed on the Level!
    /// 
    /// </summary>

    bool canPlayLevel()
    {
        GameObject[] stars = GameObject.FindGameObjectsWithTag("star");

        // goalCount stays 1 unless the goal is inactive. For example, two stars and an inactive
        // goal lead to showHintElements(2, 0) and a false return. A true return needs at least
        // three stars and an active goal.
        int goalCount = 1;
        if (stars.Length < 3 || levelGoal.activeSelf == false)
        {
            if (levelGoal.activeSelf == false)
                goalCount = 0;
            
            GameObject.Find("LevelEditorHint").GetComponent<LevelEditorHint>().showHintElements(stars.Length, goalCount);
            return false;
        }
        
        return true;

    }
    

    void saveCamPos()
    {
        // Three keys hold the view across the scene reload, and loadCamPos consumes them.
        PlayerPrefs.SetFloat("Camera_orthographicSize", Camera.main.orthographicSize);
        PlayerPrefs.SetFloat("Camera_PosX", Camera.main.transform.position.x);
        PlayerPrefs.SetFloat("Camera_PosY", Camera.main.transform.position.y);
    }

    void loadCamPos()
    {
        Vector3 position = Camera.main.transform.position;
        
        // Each stored value uses the current camera value as its default, so a missing key leaves
        // that part of the view unchanged.
        position.x = PlayerPrefs.GetFloat("Camera_PosX", Camera.main.transform.position.x);
        position.y = PlayerPrefs.GetFloat("Camera_PosY", Camera.main.transform.position.y);
        Camera.main.transform.position = position;
        Camera.main.orthographicSize = PlayerPrefs.GetFloat("Camera_orthographicSize", Camera.main.orthographicSize);
        
        // The keys are deleted after reading, so the view is restored only once, on the Start that
        // follows a physics-run stop.
        PlayerPrefs.DeleteKey("Camera_orthographicSize");
        PlayerPrefs.DeleteKey("Camera_PosX");
        PlayerPrefs.DeleteKey("Camera_PosY");
        
    }

    public void cameraMoveRight(bool doMove)
    {
        // These setters are meant for press and release events: true while a button is held, false
        // on release. Update turns the flags into motion.
        canCameraMoveRight = doMove;
    }

    public void cameraMoveLeft(bool doMove)
    {
        canCameraMoveLeft = doMove;
    }

    public void cameraMoveUp(bool doMove)
    {
        canCameraMoveUp = doMove;
    }

    public void cameraMoveDown(bool doMove)
    {
        canCameraMoveDown = doMove;
    }

    public void cameraZoomIn(bool doZoom)
    {
        canCameraZoomIn = doZoom;
    }

    public void cameraZoomOut(bool doZoom)
    {
        canCameraZoomOut = doZoom;
    }

    void OnMouseDrag()
    {
        // Unity calls OnMouseDrag while the mouse drags over this object's collider. The camera
        // jumps to the world point under the cursor, and the minPos and maxPos limits that Update
        // applies are not checked here.
        Vector3 m = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Camera.main.transform.position = m;
    }

    public void placeWood(int itemPos)
    {
        objManipulation.disable();
        // Every place method uses the same spot: 10 units right of the camera centre at z = 1,
        // with no rotation. itemPos indexes the category's prefab array.
        Vector3 position = Camera.main.transform.position;
        position.x = position.x + 10;
        position.z = 1;
        Instantiate(woodPrefabs[itemPos], position, Quaternion.identity);
    }

    public void placeGlass(int itemPos)
    {
        objManipulation.disable();
        Vector3 position = Camera.main.transform.position;
        position.x = position.x + 10;
        position.z = 1;
        Instantiate(glassPrefabs[itemPos], position, Quaternion.identity);
    }

    public void placeStone(int itemPos)
    {
        objManipulation.disable();
        Vector3 position = Camera.main.transform.position;
        position.x = position.x + 10;
        position.z = 1;
        Instantiate(stonePrefabs[itemPos], position, Quaternion.identity);
    }

    public void placePowerup(int itemPos)
    {
        objManipulation.disable();
        Vector3 position = Camera.main.transform.position;
        position.x = position.x + 10;
        position.z = 1;
        Instantiate(powerUpPrefabs[itemPos], position, Quaternion.identity);

    }

    public void placeSpecialStructure(int itemPos)
    {
        objManipulation.disable();
        Vector3 position = Camera.main.transform.position;
        // Prefabs tagged baseline are appended at the end of the track by placeBaseLine instead of
        // being dropped at the camera.
        if (specialsPrefabs[itemPos].tag == "baseline")
        {
            placeBaseLine();
        }
        else
        {
            position.x = position.x + 10;
            position.z = 1;
            Instantiate(specialsPrefabs[itemPos], position, Quaternion.identity);
        }
    }


    /// <summary>
    /// Appends a baseline segment 49.9 right of the rightmost existing one, plus
    /// LEForeground.PLACEOFFSET when withOffset is true. For example, with the rightmost baseline
    /// at 100 and the offset on, the new x is 149.9 + PLACEOFFSET. With no baselines at all, the
    /// search starts at -182.45, so the new x is -132.55 plus any offset.
    /// </summary>
    public void placeBaseLine(bool withOffset = true)
    {
        objManipulation.disable();
        Vector3 position = Camera.main.transform.position;

        GameObject[] baseList = GameObject.FindGameObjectsWithTag("baseline");

        position.x = -182.45f;
        foreach (GameObject baseItem in baseList)
        {
            if (baseItem.transform.position.x > position.x)
            {
                position.x = baseItem.transform.position.x;
            }
        }
        // The limit is tested against the existing rightmost baseline, so a baseline at exactly
        // 2280 still allows one more segment.
        if (position.x > MAX_PLACEPOS_X)
        {
            {
                GameObject.Find("LevelEditorHint").GetComponent<LevelEditorHint>().showHintCustom("You've reached the maximum level length!");
            }
        }
        else
        {
            position.x = position.x + 49.9f;
            if (withOffset == true)
            {
                position.x = position.x + LEForeground.PLACEOFFSET;
            }
            position.y = -11.47f; //Usually need to be not changed
            position.z = 1;


            // The segment is always specialsPrefabs[6], whatever item was chosen, with a fixed y
            // and an Euler(90, 180, 0) rotation. loadLevel restores that rotation from the saved
            // angles.
            Instantiate(specialsPrefabs[6], position, Quaternion.Euler(90, 180, 0));
            
            // Only the camera x follows the new segment, so it comes into view. The new baseline
            // also raises the right pan limit that Update computes.
            Camera.main.transform.position = new Vector3(position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
    }

    public void placeStar()
    {
        objManipulation.disable();
        // Placement is capped at three by counting objects tagged star in the scene.
        GameObject[] stars = GameObject.FindGameObjectsWithTag("star");
        if (stars.Length < 3)
        {
            Vector3 position = Camera.main.transform.position;
            position.x = position.x + 10;
            position.z = 1;
            Instantiate(starPrefab, position, Quaternion.identity);
        }
        else
        {
            GameObject.Find("LevelEditorHint").GetComponent<LevelEditorHint>().showHintCustom("You can only place 3 stars!");
        }
    }

    public void placeLevelGoal()
    {
        objManipulation.disable();
        // There is one goal object in the scene. It is activated and moved, never instantiated, so
        // an active goal means one has already been placed.
        if (levelGoal.activeSelf == false)
        {
            Vector3 position = Camera.main.transform.position;
            position.x = position.x + 10;
            position.z = 1;
            levelGoal.SetActive(true);
            levelGoal.transform.position = position;
        }
        else
        {
            GameObject.Find("LevelEditorHint").GetComponent<LevelEditorHint>().showHintCustom("You can only place 1 goal!");
        }
    }

    void Update()
    {

        // The scoreboard's button set is chosen again on every frame while it is shown: external
        // levels get their own buttons, and runs from the editor have all of them disabled.
        if (scoreboard.activeSelf)
        {
            if (isLevelExternalLoaded)
            {
                GameObject.Find("Scoreboard/ScoreboardCanvas").GetComponent<ScoreboardMenu>().EnableExternalLevelButtons();
            }
            else
            {
                GameObject.Find("Scoreboard/ScoreboardCanvas").GetComponent<ScoreboardMenu>().DisableAlleButtons();
            }
        }


        GameObject[] baseList = GameObject.FindGameObjectsWithTag("baseline");

        // Starting from the camera's own x means that, with no baseline further right, any step to
        // the right is rejected. The camera can pan right only up to the rightmost baseline.
        maxPosX = Camera.main.transform.position.x;
        foreach (GameObject baseItem in baseList)
        {
            if (baseItem.transform.position.x > maxPosX)
            {
                maxPosX = baseItem.transform.position.x;
            }
        }

        if (canCameraMoveDown || canCameraMoveLeft || canCameraMoveRight || canCameraMoveUp || canCameraZoomIn || canCameraZoomOut)
        {
            isCamearaManipulationActive = true;
        }
        else
        {
            isCamearaManipulationActive = false;
        }

        if (Input.GetKeyDown("escape"))
        {
            Time.timeScale = 1.0f;
            Application.LoadLevel("mainMenu");
        }

        // Steps are a fixed 0.6 per frame, not scaled by deltaTime, so panning and zooming still
        // work while timeScale is 0 in edit mode.
        if (canCameraMoveRight || Input.GetKey(KeyCode.RightArrow))
        {
            Vector3 posi = Camera.main.transform.position;
            posi.x = posi.x + 0.6f;
            // An out-of-range step is rejected as a whole, not clamped. For example, with the
            // camera at 99.8 and maxPosX 100, the step to 100.4 is refused and the camera stays at
            // 99.8.
            if (posi.x <= maxPosX && posi.x >= minPosX)
            {
                Camera.main.transform.position = posi;
            }

        }

        if (canCameraMoveLeft || Input.GetKey(KeyCode.LeftArrow))
        {
            Vector3 posi = Camera.main.transform.position;
            posi.x = posi.x - 0.6f;
            if (posi.x <= maxPosX && posi.x >= minPosX)
            {
                Camera.main.transform.position = posi;
            }
        }

        // Upward panning has no limit, while downward panning stops at minPosY.
        if (canCameraMoveUp || Input.GetKey(KeyCode.UpArrow))
        {
            Vector3 posi = Camera.main.transform.position;
            posi.y = posi.y + 0.6f;
            Camera.main.transform.position = posi;
        }

        if (canCameraMoveDown || Input.GetKey(KeyCode.DownArrow))
        {
            Vector3 posi = Camera.main.transform.position;
            posi.y = posi.y - 0.6f;
            if (posi.y >= minPosY)
            {
                Camera.main.transform.position = posi;
            }
        }

        if (canCameraZoomIn || Input.GetKey(KeyCode.Keypad2) || Input.GetKey(KeyCode.KeypadPlus))
        {
            float zoom = Camera.main.orthographicSize;
            zoom -= 0.6f;
            // Zoom works the same way, with no clamping. For example, size 5.4 would become 4.8,
            // which is below minZoom 5, so it stays at 5.4.
            if (zoom >= minZoom)
            {
                Camera.main.orthographicSize = zoom;
            }
        }

        if (canCameraZoomOut || Input.GetKey(KeyCode.Keypad1) || Input.GetKey(KeyCode.KeypadMinus))
        {
            float zoom = Camera.main.orthographicSize;
            zoom += 0.6f;
            if (zoom <= maxZoom)
            {
                Camera.main.orthographicSize = zoom;
            }
        }

        // Any held camera control closes object manipulation on every frame, so a selected
        // object's handles do not stay open while the view moves.
        if (canCameraZoomOut || canCameraZoomIn || canCameraMoveDown || canCameraMoveUp || canCameraMoveLeft || canCameraMoveRight)
        {
            GameObject.Find("LevelEditorObjectsManipulationCanvas").GetComponent<LevelEditorObjectManipulation>().disable();
        }
    }

    /// <summary>
    /// Writes the level file: a header "1;theme;soundtrack", where 1 is the format version that
    /// loadLevel accepts, then one line per object. Groups come in this order: wood, stone, glass,
    /// powerups, special structures, stars, baselines, and the goal last. The using declaration
    /// closes and flushes the writer when the method returns.
    /// </summary>
    void saveLevel()
    {
        using StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/level.txt");

        Wood[] woods = Object.FindObjectsOfType<Wood>();
        Stone[] stones = Object.FindObjectsOfType<Stone>();
        Glass[] glasses = Object.FindObjectsOfType<Glass>();
        Powerup[] powerups = Object.FindObjectsOfType<Powerup>();
        GameObject[] specialStructures = GameObject.FindGameObjectsWithTag("specialStructure");
        GameObject[] stars = GameObject.FindGameObjectsWithTag("star");
        GameObject[] baselines = GameObject.FindGameObjectsWithTag("baseline");

        writer.WriteLine("1" + ";" + PlayerPrefs.GetInt("BackGroundTheme", 0) + ";" + PlayerPrefs.GetInt("Soundtrack", 0));

        foreach (Wood item in woods)
        {
            writeGOData(writer, item.gameObject);
        }
        foreach (Stone item in stones)
        {
            writeGOData(writer, item.gameObject);
        }
        foreach (Glass item in glasses)
        {
            writeGOData(writer, item.gameObject);
        }
        foreach (Powerup item in powerups)
        {
            writeGOData(writer, item.gameObject);
        }
        foreach (GameObject item in specialStructures)
        {
            writeGOData(writer, item);
        }
        foreach (GameObject item in stars)
        {
            writeGOData(writer, item);
        }
        foreach (GameObject item in baselines)
        {
            writeGOData(writer, item);
        }

        // The goal line is written whether or not the goal is active.
        writeGOData(writer, levelGoal);
    }

    /// <summary>
    /// The name is written as-is, including any "(Clone)" suffix. loadLevel matches names by
    /// prefix, so the suffix does no harm. Floats use the invariant culture's format, and loadLevel
    /// parses them with the same culture, so a level reads the same on every device.
    /// </summary>
    void writeGOData(StreamWriter writer, GameObject go)
    {
        // Builds nine fields: name, position x, y and z, local Euler x, y and z, and scale x and
        // y. Scale z is not written, and loadLevel keeps it at 1. An example line is
        // "woodFab(Clone);12.5;-3;1;0;0;90;1;1".
        string data = string.Empty;
        data += go.name + ";";
        data += go.transform.position.x.ToString(CultureInfo.InvariantCulture) + ";";
        data += go.transform.position.y.ToString(CultureInfo.InvariantCulture) + ";";
        data += go.transform.position.z.ToString(CultureInfo.InvariantCulture) + ";";

        data += go.transform.localRotation.eulerAngles.x.ToString(CultureInfo.InvariantCulture) + ";";
        data += go.transform.localRotation.eulerAngles.y.ToString(CultureInfo.InvariantCulture) + ";";
        data += go.transform.localRotation.eulerAngles.z.ToString(CultureInfo.InvariantCulture) + ";";

        data += go.transform.localScale.x.ToString(CultureInfo.InvariantCulture) + ";";
        data += go.transform.localScale.y.ToString(CultureInfo.InvariantCulture);

        writer.WriteLine(data);
    }

    /// <summary>
    /// Rebuilds objects from a level file into the current scene. Prefabs are chosen by name prefix
    /// and each one is instantiated at its saved position, then rotated and scaled.
    /// </summary>
    void loadLevel(string levelFile = "")
    {
        if (levelFile.Length == 0)
            levelFile = (Application.persistentDataPath + "/level.txt");

        // A missing file loads nothing, and the scene keeps only what it was authored with.
        if (!File.Exists(levelFile))
            return;

        StreamReader reader = new StreamReader(levelFile);
        List<GameObject> goList = new List<GameObject>();
        int starCount = 0;
        int goalCount = 0;

        try
        {
            // Any exception while reading or parsing ends the loop, the empty catch swallows it,
            // and objects created before that line stay in the scene.
            do
            {
                bool addToList = false;
                string data = string.Empty;
                data = reader.ReadLine();

                string[] itemData = data.Split(';');
                string itemname = string.Empty;
                Vector3 position = new Vector3();
                Vector3 rotation = new Vector3();
                Vector3 scale = new Vector3(1, 1, 1);

                GameObject go = null;
                Object prefab = null;

                // A three-field line is the header. Theme and soundtrack are applied only when the
                // version parses as 1 or less. A higher version only logs a message, and the lines
                // after it are still read.
                if (itemData.Length == 3)
                {
                    //Check if it is a valid level version number!
                    int versionNumber = 0;
                    int themeNumber = 0;
                    int soundNumber = 0;
                    if (int.TryParse(itemData[0], out versionNumber))
                    {
                        if (versionNumber > 1)
                        {
                            Debug.Log("FileNotSupported...");
                        }
                        else
                        {
                            if (int.TryParse(itemData[1], out themeNumber))
                            {
                                PlayerPrefs.SetInt("BackGroundTheme", themeNumber);
                                // The theme is stored for the next saveLevel and also applied to
                                // the scene through the rabbit's ThemeSwitcher.
                                rabbit.gameObject.GetComponent<ThemeSwitcher>().activateTheme(themeNumber);
                            }

                            if (int.TryParse(itemData[2], out soundNumber))
                            {
                                PlayerPrefs.SetInt("Soundtrack", soundNumber);
                            }
                            
                        }
                    }
                }

                // Object lines need at least nine fields, so the three-field header never reaches
                // this block.
                if (itemData.Length >= 9)
                {
                    itemname = itemData[0];
                    // Matching is by prefix because instantiated objects are saved with a
                    // "(Clone)" suffix. Each category is a separate if chain, so a name that
                    // matched in more than one chain would end with the last chain's prefab.
                    if (itemname.StartsWith("wood_circleFab"))
                    {
                        prefab = woodPrefabs[0];
                    }
                    else if (itemname.StartsWith("wood_frameFab"))
                    {
                        prefab = woodPrefabs[1];
                    }
                    else if (itemname.StartsWith("wood_hexagonFab"))
                    {
                        prefab = woodPrefabs[2];
                    }
                    else if (itemname.StartsWith("wood_rect1by2Fab"))
                    {
                        prefab = woodPrefabs[3];
                    }
                    else if (itemname.StartsWith("wood_rect1by10Fab"))
                    {
                        prefab = woodPrefabs[4];
                    }
                    else if (itemname.StartsWith("wood_rightangledTriangleFab"))
                    {
                        prefab = woodPrefabs[5];
                    }
                    else if (itemname.StartsWith("wood_ringFab"))
                    {
                        prefab = woodPrefabs[6];
                    }
                    else if (itemname.StartsWith("wood_squareFab"))
                    {
                        prefab = woodPrefabs[7];
                    }
                    else if (itemname.StartsWith("wood_triangleFab"))
                    {
                        prefab = woodPrefabs[8];
                    }
                    else if (itemname.StartsWith("woodFab"))
                    {
                        prefab = woodPrefabs[9];
                    }


                    if (itemname.StartsWith("glass_circleFab"))
                    {
                        prefab = glassPrefabs[0];
                    }
                    else if (itemname.StartsWith("glass_frameFab"))
                    {
                        prefab = glassPrefabs[1];
                    }
                    else if (itemname.StartsWith("glass_hexagonFab"))
                    {
                        prefab = glassPrefabs[2];
                    }
                    else if (itemname.StartsWith("glass_rect1by2Fab"))
                    {
                        prefab = glassPrefabs[3];
                    }
                    else if (itemname.StartsWith("glass_rect1by10Fab"))
                    {
                        prefab = glassPrefabs[4];
                    }
                    else if (itemname.StartsWith("glass_rightangledTriangleFab"))
                    {
                        prefab = glassPrefabs[5];
                    }
                    else if (itemname.StartsWith("glass_ringFab"))
                    {
                        prefab = glassPrefabs[6];
                    }
                    else if (itemname.StartsWith("glass_squareFab"))
                    {
                        prefab = glassPrefabs[7];
                    }
                    else if (itemname.StartsWith("glass_triangleFab"))
                    {
                        prefab = glassPrefabs[8];
                    }
                    else if (itemname.StartsWith("glassFab"))
                    {
                        prefab = glassPrefabs[9];
                    }


                    if (itemname.StartsWith("stone_circleFab"))
                    {
                        prefab = stonePrefabs[0];
                    }
                    else if (itemname.StartsWith("stone_frameFab"))
                    {
                        prefab = stonePrefabs[1];
                    }
                    else if (itemname.StartsWith("stone_hexagonFab"))
                    {
                        prefab = stonePrefabs[2];
                    }
                    else if (itemname.StartsWith("stone_rect1by2Fab"))
                    {
                        prefab = stonePrefabs[3];
                    }
                    else if (itemname.StartsWith("stone_rect1by10Fab"))
                    {
                        prefab = stonePrefabs[4];
                    }
                    else if (itemname.StartsWith("stone_rightangledTriangleFab"))
                    {
                        prefab = stonePrefabs[5];
                    }
                    else if (itemname.StartsWith("stone_ringFab"))
                    {
                        prefab = stonePrefabs[6];
                    }
                    else if (itemname.StartsWith("stone_squareFab"))
                    {
                        prefab = stonePrefabs[7];
                    }
                    else if (itemname.StartsWith("stone_triangleFab"))
                    {
                        prefab = stonePrefabs[8];
                    }
                    else if (itemname.StartsWith("stoneFab"))
                    {
                        prefab = stonePrefabs[9];
                    }


                    if (itemname.StartsWith("powerup_poo"))
                    {
                        prefab = powerUpPrefabs[0];
                    }
                    else if (itemname.StartsWith("powerup_elixir"))
                    {
                        prefab = powerUpPrefabs[1];
                    }
                    else if (itemname.StartsWith("powerup_magicBall"))
                    {
                        prefab = powerUpPrefabs[2];
                    }

                    if (itemname.StartsWith("barrel"))
                    {
                        prefab = specialsPrefabs[0];
                    }
                    else if (itemname.StartsWith("box"))
                    {
                        prefab = specialsPrefabs[1];
                    }
                    else if (itemname.StartsWith("carton1"))
                    {
                        prefab = specialsPrefabs[2];
                    }
                    else if (itemname.StartsWith("carton2"))
                    {
                        prefab = specialsPrefabs[3];
                    }
                    else if (itemname.StartsWith("pillar_long"))
                    {
                        prefab = specialsPrefabs[4];
                    }
                    else if (itemname.StartsWith("pillar_short"))
                    {
                        prefab = specialsPrefabs[5];
                    }
                    else if (itemname.StartsWith("LEForeground(Clone)"))
                    {
                        // Baselines match only when the saved name begins with
                        // "LEForeground(Clone)", the name Instantiate gives this prefab.
                        prefab = specialsPrefabs[6];
                    }

                    if (itemname.StartsWith("star"))
                    {
                        // starCount goes up for every star line, even if its position is later
                        // rejected.
                        starCount++;
                        prefab = starPrefab;
                    }

                    // Names that match no prefab are skipped. The exception is levelGoal, which
                    // has no prefab because the scene's own goal is reused.
                    if (prefab == null && itemname.StartsWith("levelGoal") == false)
                        continue;

                    if (float.TryParse(itemData[1], NumberStyles.Float, CultureInfo.InvariantCulture, out position.x))
                    {
                        // A line is dropped when its x is above 2310. For example, x = 2320
                        // creates nothing.
                        if (position.x <= 2310f)
                        {
                            if (float.TryParse(itemData[2], NumberStyles.Float, CultureInfo.InvariantCulture, out position.y) && float.TryParse(itemData[3], NumberStyles.Float, CultureInfo.InvariantCulture, out position.z))
                            {
                                if (prefab)
                                {
    								// The object is created with no rotation, which the following
    								// Rotate call relies on to reproduce the saved angles.
    								go = Instantiate (prefab, position, Quaternion.identity) as GameObject;
    								addToList = true;
    							} else {
    								if (itemname.StartsWith ("levelGoal")) {
    									goalCount++;
    									addToList = true;
    									// The goal is moved, not created, so go stays null: it
    									// gets no saved rotation or scale and is not added to
    									// goList.
    									GameObject levelGoal = GameObject.Find ("levelGoal");
    									levelGoal.transform.position = position;
    								}
    							}
    						}	
    					} else {
    						addToList = false;
                        }
                    }

                    if (addToList == false)
                        continue;

                    if (itemData.Length > 4)
                    {
                        // Rotate in Self space applies z, then x, then y, the same order that
                        // eulerAngles produces. Starting from no rotation, this restores the saved
                        // orientation, so a baseline saved at (90, 180, 0) comes back the same.
                        if (float.TryParse(itemData[4], NumberStyles.Float, CultureInfo.InvariantCulture, out rotation.x) && float.TryParse(itemData[5], NumberStyles.Float, CultureInfo.InvariantCulture, out rotation.y) && float.TryParse(itemData[6], NumberStyles.Float, CultureInfo.InvariantCulture, out rotation.z))
                        {
                            if(go) 
                                go.transform.Rotate(rotation, Space.Self);
                        }
                    }

                    if (itemData.Length > 7)
                    {
                        if (float.TryParse(itemData[7], NumberStyles.Float, CultureInfo.InvariantCulture, out scale.x) && float.TryParse(itemData[8], NumberStyles.Float, CultureInfo.InvariantCulture, out scale.y))
                        {

                            // Baselines keep their prefab scale. Every other object gets the saved
                            // x and y, while z stays at 1 from the initial value.
                            if (go && go.tag != "baseline")
                                go.transform.localScale = scale;
                        }
                    }

                    if (go)
                        goList.Add(go);
                }
            } while (reader.Peek() != -1);
        }
        catch
        {
        }
        finally
        {
            // The reader is closed in finally, so the file is released even when a line throws.
            reader.Close();
        }

    }

    /// <summary>
    /// Hides all five item panels and the sub-menu. Callers run it before opening a panel, so only
    /// one panel is ever open.
    /// </summary>
    void disableItemPlaceButtons()
    {
        panelWoodItems.SetActive(false);
        panelStoneItems.SetActive(false);
        panelGlassItems.SetActive(false);
        panelPowerupItems.SetActive(false);
        panelSpecialItems.SetActive(false);
        panelLESubMenus.SetActive(false);
    }


}
