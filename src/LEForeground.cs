using UnityEngine;

/// <summary>
/// Lets a "baseline"-tagged foreground piece be dragged horizontally in level editor mode between
/// its nearest baseline neighbours, and shows or hides the manipulation canvas and its
/// add-foreground button for it.
/// </summary>
public class LEForeground : MonoBehaviour {

    private Player rabbit;
    private LevelEditor LE;
    private float startPos;
    private float moveStartPos;
    private float dragStartPos;
    private bool isMouseDown;

    /// <summary>
    /// Horizontal limits for the object's x during a drag; GetLeftRightNeigbours recomputes them on
    /// each press.
    /// </summary>
    private float maxRightDragPos;
    private float maxLeftDragPos;

    public const float PLACEOFFSET = 5.0f;

	// Use this for initialization
	void Start () {
        rabbit = GameObject.Find("rabbit").GetComponent<Player>();
        LE = GameObject.Find("LevelEditorCanvas").GetComponent<LevelEditor>();
        startPos = transform.position.x - PLACEOFFSET;
        // Acts as the left drag limit when no baseline object lies to the left, because
        // GetLeftRightNeigbours only overwrites maxLeftDragPos when it finds a left neighbour.
        maxLeftDragPos = transform.position.x;
        isMouseDown = false;
	}

	
	// Update is called once per frame
	void Update () {
        // Only an object with no baseline object further right, the rightmost piece, drives the
        // add-foreground button. It is shown in editor mode, hidden otherwise, and hidden again
        // with the whole manipulator while the BackPanel submenu is open.
        if (!hasRightNeighbour())
        {
            LevelEditorObjectManipulation manipulator = GameObject.Find("LevelEditorObjectsManipulationCanvas").GetComponent<LevelEditorObjectManipulation>();
            if (rabbit.isLevelEditorMode)
            {
                manipulator.toggleAddFGButton(this.gameObject, true);
            }
            else
            {
                manipulator.toggleAddFGButton(this.gameObject, false);
            }
            if (GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel") && GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel").activeSelf)
            {
                manipulator.disable();
                manipulator.toggleAddFGButton(this.gameObject, false);
            }
        }
	}

    private void OnMouseDown()
    {
        if (this.tag != "baseline") return;
        // A press starts a drag only in editor mode, with camera manipulation off, no press
        // already in progress, and the LevelEditorHint object present and inactive.
        if (rabbit.isLevelEditorMode && !LE.isCamearaManipulationActive && !isMouseDown 
            && GameObject.Find("LevelEditorHint") && !GameObject.Find("LevelEditorHint").GetComponent<LevelEditorHint>().isActive())
        {
            if (GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel") && GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel").activeSelf)
            {
                return;
            }
            // Drag limits and both anchor positions are captured once per press, so OnMouseDrag
            // moves the object by the mouse offset since the press rather than snapping its centre
            // to the cursor.
            isMouseDown = true;
            GetLeftRightNeigbours();
            moveStartPos = transform.position.x;
            dragStartPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
        }
    }

    private void OnMouseDrag()
    {
        if (this.tag != "baseline") return;
        if (rabbit.isLevelEditorMode && !LE.isCamearaManipulationActive
            && GameObject.Find("LevelEditorHint") && !GameObject.Find("LevelEditorHint").GetComponent<LevelEditorHint>().isActive())
        {
            if (GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel") && GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel").activeSelf)
            {
                return;
            }
            rabbit.isLevelEditorMoveObjects = true;
            Vector3 tempPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            tempPos.z = transform.position.z;
            tempPos.y = transform.position.y;
            // Example: the object starts at x 10, the press happened at world x 3 and the mouse is
            // now at 5, so the target x is 10 + 5 - 3 = 12.
            tempPos.x = moveStartPos + tempPos.x - dragStartPos;
            // A target outside the limits is ignored, not clamped, so the object stays at its last
            // accepted position.
            if (tempPos.x <= maxRightDragPos && tempPos.x >= maxLeftDragPos)
            {
                transform.position = tempPos;
            }
            GameObject.Find("LevelEditorObjectsManipulationCanvas").GetComponent<LevelEditorObjectManipulation>().disable();
        }
    }

    private void OnMouseUp()
    {
        if (this.tag != "baseline") return;
        // isMouseDown is cleared before the guards, so a release always lets the next OnMouseDown
        // start a drag, even when the rest of this handler returns early.
        isMouseDown = false;
        if (rabbit.isLevelEditorMode && !LE.isCamearaManipulationActive
            && GameObject.Find("LevelEditorHint") && !GameObject.Find("LevelEditorHint").GetComponent<LevelEditorHint>().isActive())
        {
            if (GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel") && GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel").activeSelf)
            {
                return;
            }
            rabbit.isLevelEditorMoveObjects = false;
            RaycastHit2D hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            hit = Physics2D.Raycast(ray.origin, ray.direction);
            // Unless the manipulator reports busy, it is reopened at this object, with true passed
            // only when a baseline object lies further right.
            if (!GameObject.Find("LevelEditorObjectsManipulationCanvas").GetComponent<LevelEditorObjectManipulation>().isBusy())
            {
                if (!hasRightNeighbour())
                {
                    GameObject.Find("LevelEditorObjectsManipulationCanvas").GetComponent<LevelEditorObjectManipulation>().enableAt(this.gameObject, false);
                }
                else
                {
                    GameObject.Find("LevelEditorObjectsManipulationCanvas").GetComponent<LevelEditorObjectManipulation>().enableAt(this.gameObject, true);
                }
            }
        }
    }

    /// <summary>
    /// Finds the nearest baseline objects on each side by x and turns their MeshCollider bounds
    /// into drag limits. For a left neighbour spanning x 0 to 20, the left limit is 20 + 10 - 0.1 =
    /// 29.9. For a right neighbour spanning 40 to 60, the right limit is 40 - 10 + 0.1 = 30.1.
    /// </summary>
    private void GetLeftRightNeigbours()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("baseline");
        bool hasRight = false;
        float minRightPos = 0f;
        // Left neighbours at x below -1000 are never chosen.
        float maxLeftPos = -1000f;
        foreach (GameObject obj in objects)
        {
            if (obj.transform.position.x < this.transform.position.x)
            {
                if (obj.transform.position.x >= maxLeftPos)
                {
                    maxLeftPos = obj.transform.position.x;
                    maxLeftDragPos = obj.GetComponent<MeshCollider>().bounds.max.x + obj.GetComponent<MeshCollider>().bounds.extents.x - 0.1f;
                }
            }
            // The !hasRight test lets the first object to the right be taken before any distance
            // comparison is made.
            if (!hasRight || obj.transform.position.x < minRightPos)
            {
                if (obj.transform.position.x > this.transform.position.x)
                {
                    minRightPos = obj.transform.position.x;
                    maxRightDragPos = obj.GetComponent<MeshCollider>().bounds.min.x - obj.GetComponent<MeshCollider>().bounds.extents.x + 0.1f;
                    hasRight = true;
                }
            }
        }
        // The right limit is never more than 60 units past the left limit, and it is exactly that
        // when nothing lies to the right.
        if (!hasRight)
        {
            maxRightDragPos = maxLeftDragPos + 60f;
        }
        else
        {
            if (maxRightDragPos > maxLeftDragPos + 60f)
            {
                maxRightDragPos = maxLeftDragPos + 60f;
            }
        }
    }

    /// <summary>
    /// Only a strictly greater x counts, so an object at the same x is not a right neighbour.
    /// </summary>
    bool hasRightNeighbour()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("baseline");
        foreach (GameObject obj in objects)
        {
            if (obj.transform.position.x > this.transform.position.x)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Moves the camera to 54.9 units left of the largest baseline x. If no baseline object is at
    /// -88.1 or beyond, the camera goes to -88.1 - 54.9 = -143.
    /// </summary>
    public void positionCameraToRightMostObj()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("baseline");
        float maxPos = -88.1f;
        foreach (GameObject obj in objects)
        {
            if (obj.transform.position.x >= maxPos)
            {
                maxPos = obj.transform.position.x;
            }
        }
        maxPos -= 54.9f;
        Camera.main.transform.position = new Vector3(maxPos, Camera.main.transform.position.y, Camera.main.transform.position.z);
    }
}
