using UnityEngine;

public class IDraggable : MonoBehaviour
{
	Vector3 startPos;
	
	protected Player rabbit;
	
	bool isMouseDown = false;
	
	LevelEditor LE;
	LevelEditorObjectManipulation LEobjMani;
	
	Vector3 moveStartPos;
	
	Vector3 dragStartPos;
	
	
	// Use this for initialization
	protected void Start ()
	{
		rabbit = GameObject.Find ("rabbit").GetComponent<Player> ();
		
		// The editor canvases exist only in editor scenes. Without LE, every mouse handler returns
		// at once.
		if (GameObject.Find ("LevelEditorCanvas")) {
			LE = GameObject.Find ("LevelEditorCanvas").GetComponent<LevelEditor> ();
		}
		if (GameObject.Find ("LevelEditorObjectsManipulationCanvas")) {
			LEobjMani = GameObject.Find ("LevelEditorObjectsManipulationCanvas").GetComponent<LevelEditorObjectManipulation> ();
		}

		startPos = this.transform.position;
		isMouseDown = false;
	}
	
	void OnMouseDown ()
	{
		if (!LE)
			return;
		
		// isMouseDown blocks a second press from overwriting the drag reference before release.
		if (rabbit.isLevelEditorMode && !LE.isCamearaManipulationActive && !isMouseDown && !GameObject.Find ("LevelEditorHint").GetComponent<LevelEditorHint> ().isActive ()) {           
			
			// if the first click was to remove the pontial  submenu on the great background
			if (GameObject.Find ("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel") && GameObject.Find ("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel").activeSelf) {
				return;
			}                   
			
			
			isMouseDown = true;
			
			//save the scene start pos of the object
			moveStartPos = this.transform.position;
			
			//save the click pos which is the fix reference for the drag span
			dragStartPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		}
	}
	
	void OnMouseDrag ()
	{
		if (!LE)
			return;
		
		if (rabbit.isLevelEditorMode && !LE.isCamearaManipulationActive && !LEobjMani.isBusy () && !GameObject.Find ("LevelEditorHint").GetComponent<LevelEditorHint> ().isActive ()) {
			
			if (GameObject.Find ("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel") && GameObject.Find ("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel").activeSelf) {
				return;
			}        
			
			rabbit.isLevelEditorMoveObjects = true;

			/* get the currend position of the mouseDrag and subtract the dragStartPos 
		   to get the span and then add this span to to the Object Start pos */
			Vector3 dragPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			
			dragPos.z = this.transform.position.z;
			// Example: object at x 2 and click at x 5; dragging to x 7 moves the object to 2 + 7 -
			// 5 = 4.
			dragPos.y = (moveStartPos.y + dragPos.y - dragStartPos.y);
			dragPos.x = (moveStartPos.x + dragPos.x - dragStartPos.x);

			
			// Dragging the finish elements moves the whole LevelGoal parent, so its parts stay
			// together.
			if (this.transform.name == "FinishElements") {
				this.transform.GetComponentInParent<LevelGoal> ().gameObject.transform.position = dragPos;
			} else {
				
				this.transform.position = dragPos;
			}
			
			// The manipulation panel is hidden while dragging and reopened on the object at mouse
			// up.
			LEobjMani.disable (); 
		}        
	}
	
	
	void OnMouseUp ()
	{
		
		if (!LE) {
			return;
		}
		isMouseDown = false;
		
		if (rabbit.isLevelEditorMode && !LE.isCamearaManipulationActive && !LEobjMani.isBusy () && !GameObject.Find ("LevelEditorHint").GetComponent<LevelEditorHint> ().isActive ()) {
			
			// if the submenu click is to remove the pontial submenu on the great backgroun
			if (GameObject.Find ("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel") && GameObject.Find ("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel").activeSelf) {
				return;
			}

			
			// This is only reset when the same guards pass.
			rabbit.isLevelEditorMoveObjects = false;
			LEobjMani.enableAt (this.gameObject, false);
		}
		
		
	}
}
