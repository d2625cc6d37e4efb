/*
 * Shows and drives the on-screen tools for one selected level-editor object. enableAt places
 * delete, rotate, grow and shrink buttons around the object's screen-space bounds and tints the
 * object green. The rotate and size buttons only set flags through start/end pairs, and Update
 * applies 1 degree of rotation or a 0.05 scale step per frame while a flag is set. A left mouse
 * release that hits no 2D collider, while no UI element is selected, clears the selection through
 * disable. Objects tagged "baseline" and the object named "FinishElements" get their own handling
 * of bounds, buttons, highlighting and deletion.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelEditorObjectManipulation : MonoBehaviour
{
	private Button deleteButton;
	private Button rotateButton;
	private Button sizePlusButton;
	private Button sizeMinusButton;
	private Button addFGButton;
	private GameObject selectedObj;
	/// <summary>
	/// Each flag is true between its matching start and end call, and while true Update changes the
	/// selected object every frame.
	/// </summary>
	private bool doRotateObj;
	private bool doSizePlus;
	private bool doSizeMinus;
	private void Start()
	{
		this.doRotateObj = false;
		this.doSizePlus = false;
		this.doSizeMinus = false;
		this.deleteButton = GameObject.Find("LevelEditorObjectsManipulationCanvas/DeleteButton").GetComponent<Button>();
		this.deleteButton.gameObject.SetActive(false);
		this.rotateButton = GameObject.Find("LevelEditorObjectsManipulationCanvas/RotateButton").GetComponent<Button>();
		this.rotateButton.gameObject.SetActive(false);
		this.sizePlusButton = GameObject.Find("LevelEditorObjectsManipulationCanvas/SizePlusButton").GetComponent<Button>();
		this.sizePlusButton.gameObject.SetActive(false);
		this.sizeMinusButton = GameObject.Find("LevelEditorObjectsManipulationCanvas/SizeMinusButton").GetComponent<Button>();
		this.sizeMinusButton.gameObject.SetActive(false);
		this.addFGButton = GameObject.Find("LevelEditorObjectsManipulationCanvas/AddForegroundButton").GetComponent<Button>();
		this.addFGButton.gameObject.SetActive(false);
	}
	private void Update()
	{
		if (this.doSizePlus && this.selectedObj && this.selectedObj.tag != "baseline")
		{
			// Grows x and y by 0.05 per frame and clamps each at 2.5, so 2.47 becomes 2.52 and is
			// clamped to 2.5. z is left unchanged.
			Vector3 localScale = this.selectedObj.transform.localScale;
			localScale.x += 0.05f;
			localScale.y += 0.05f;
			if (localScale.x > 2.5f)
			{
				localScale.x = 2.5f;
			}
			if (localScale.y > 2.5f)
			{
				localScale.y = 2.5f;
			}
			this.selectedObj.transform.localScale = localScale;
		}
		if (this.doSizeMinus && this.selectedObj && this.selectedObj.tag != "baseline")
		{
			// Shrinks by the same step and clamps each axis at 0.5, so 0.53 becomes 0.48 and is
			// clamped to 0.5.
			Vector3 localScale = this.selectedObj.transform.localScale;
			localScale.x -= 0.05f;
			localScale.y -= 0.05f;
			if (localScale.x < 0.5f)
			{
				localScale.x = 0.5f;
			}
			if (localScale.y < 0.5f)
			{
				localScale.y = 0.5f;
			}
			this.selectedObj.transform.localScale = localScale;
		}
		if (this.doRotateObj && this.selectedObj)
		{
			// One degree per frame about the local z axis, so the turning speed follows the frame
			// rate.
			this.selectedObj.transform.Rotate(new Vector3(0f, 0f, 1f), Space.Self);
		}
		if (Input.GetMouseButtonUp(0) && this.selectedObj)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// The RaycastHit2D converts to true only when a 2D collider was hit.
			bool hitObject = Physics2D.Raycast(ray.origin, ray.direction);
			if (!hitObject && !this.isBusy())
			{
				this.disable();
			}
		}
	}
	public bool isBusy()
	{
		// A UI object currently selected in the event system counts as busy. This keeps a mouse
		// release over such an element from clearing the selection in Update.
		return EventSystem.current.currentSelectedGameObject != null;
	}
	public void enableAt(GameObject other, bool highlightOnly = false)
	{
		// While the submenu back panel is open, nothing is selected.
		if (GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel") && GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel").activeSelf)
		{
			return;
		}
		// The delete button's x scale is the UI scale factor for every pixel offset below.
		float buttonScale = this.deleteButton.GetComponent<RectTransform>().localScale.x;
		if (highlightOnly)
		{
			this.selectedObj = other;
			this.highLightSelected(true);
			return;
		}
		Bounds bounds;
		// Baselines carry a 3D MeshCollider; every other object is read through its Collider2D.
		if (other.tag == "baseline")
		{
			bounds = other.GetComponent<MeshCollider>().bounds;
		}
		else
		{
			bounds = other.GetComponent<Collider2D>().bounds;
		}
		Vector3 topRight = Camera.main.WorldToScreenPoint(bounds.max);
		topRight.z = this.deleteButton.gameObject.transform.position.z;
		// The projected bounds.min gives the left edge. Its y is replaced by the top edge, so
		// delete and rotate sit on the same line. Both keep the delete button's z.
		Vector3 topLeft = Camera.main.WorldToScreenPoint(bounds.min);
		topLeft.y = topRight.y;
		float width = topRight.x - topLeft.x;
		// Narrow objects push the buttons apart. With scale 1 and a width of 300, which is below
		// 450, each side moves 360 outward, so the buttons end up 1020 apart.
		if (width < 450f * buttonScale)
		{
			Debug.Log("J");
			topRight.x += 360f * buttonScale;
			topLeft.x -= 360f * buttonScale;
		}
		Vector3 aboveTopRight = topRight;
		Vector3 aboveTopLeft = topLeft;
		// The size buttons sit 530 scaled units above the top corners: plus above the left one and
		// minus above the right one.
		aboveTopRight.y += 530f * buttonScale;
		aboveTopLeft.y += 530f * buttonScale;
		this.deleteButton.gameObject.transform.position = topRight;
		this.deleteButton.gameObject.SetActive(true);
		if (other.tag != "baseline" && other.name != "FinishElements")
		{
			this.rotateButton.gameObject.transform.position = topLeft;
			this.rotateButton.gameObject.SetActive(true);
		}
		// Baselines, stars, anything whose name contains "powerup", and FinishElements get no size
		// buttons; baselines and FinishElements also get no rotate button.
		if (other.tag != "baseline" && other.tag != "star" && !other.name.Contains("powerup") && other.name != "FinishElements")
		{
			this.sizePlusButton.gameObject.transform.position = aboveTopLeft;
			this.sizePlusButton.gameObject.SetActive(true);
			this.sizeMinusButton.gameObject.transform.position = aboveTopRight;
			this.sizeMinusButton.gameObject.SetActive(true);
		}
		this.selectedObj = other;
		this.highLightSelected(true);
	}
	private void highLightSelected(bool doHighlight)
	{
		if (!this.selectedObj)
		{
			return;
		}
		SpriteRenderer spriteRenderer = this.selectedObj.GetComponent<SpriteRenderer>();
		// White removes the highlight and green applies it.
		Color color = new Color(1f, 1f, 1f, 1f);
		if (doHighlight)
		{
			color = new Color(0.11f, 1f, 0f, 1f);
		}
		if (spriteRenderer)
		{
			spriteRenderer.color = color;
		}
		else
		{
			// An object without a sprite but with a MeshRenderer shows or hides the first
			// SpriteRenderer found in its children instead of being tinted.
			if (this.selectedObj.GetComponent<MeshRenderer>())
			{
				this.selectedObj.GetComponentsInChildren<SpriteRenderer>()[0].enabled = doHighlight;
			}
		}
		if (this.selectedObj.name == "FinishElements")
		{
			// Every object tagged "Finish" takes the same tint as FinishElements.
			foreach (GameObject finishPiece in GameObject.FindGameObjectsWithTag("Finish"))
			{
				finishPiece.GetComponent<SpriteRenderer>().color = color;
			}
		}
	}
	public void toggleAddFGButton(GameObject fg, bool toggle)
	{
		// The visibility follows toggle, but the button is repositioned either way, 530 scaled
		// units below the top-right of fg's MeshCollider bounds.
		this.addFGButton.gameObject.SetActive(toggle);
		Bounds bounds;
		float buttonScale = this.deleteButton.GetComponent<RectTransform>().localScale.x;
		bounds = fg.GetComponent<MeshCollider>().bounds;
		Vector3 position = Camera.main.WorldToScreenPoint(bounds.max);
		position.z = this.addFGButton.gameObject.transform.position.z;
		position.y -= 530f * buttonScale;
		this.addFGButton.gameObject.transform.position = position;
	}
	public void disable()
	{
		// The highlight is removed before selectedObj is cleared, because highLightSelected reads
		// it. The add-foreground button is not hidden here.
		this.highLightSelected(false);
		this.deleteButton.gameObject.SetActive(false);
		this.rotateButton.gameObject.SetActive(false);
		this.sizePlusButton.gameObject.SetActive(false);
		this.sizeMinusButton.gameObject.SetActive(false);
		this.selectedObj = null;
	}
	public void deleteObj()
	{
		if (this.selectedObj)
		{
			if (this.selectedObj.name == "FinishElements")
			{
				// FinishElements is not destroyed; its parent LevelGoal object is deactivated
				// instead.
				this.selectedObj.GetComponentInParent<LevelGoal>().gameObject.SetActive(false);
				this.disable();
			}
			else
			{
				if (this.selectedObj.tag == "baseline")
				{
					// Destroy takes effect at the end of the frame, so the baseline still exists
					// while its LEForeground repositions the camera.
					this.selectedObj.GetComponent<LEForeground>().positionCameraToRightMostObj();
				}
				UnityEngine.Object.Destroy(this.selectedObj);
				this.disable();
			}
		}
	}
	public void startRotate()
	{
		this.doRotateObj = true;
	}
	public void endRotate()
	{
		this.doRotateObj = false;
	}
	public void startSizePlus()
	{
		this.doSizePlus = true;
	}
	public void endSizePlus()
	{
		this.doSizePlus = false;
	}
	public void startSizeMinus()
	{
		this.doSizeMinus = true;
	}
	public void endSizeMinus()
	{
		this.doSizeMinus = false;
	}
	public void placeBaseLineNoOffset()
	{
		GameObject.Find("LevelEditorCanvas").GetComponent<LevelEditor>().placeBaseLine(false);
	}
}
