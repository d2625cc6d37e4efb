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
			Vector3 localScale2 = this.selectedObj.transform.localScale;
			localScale2.x -= 0.05f;
			localScale2.y -= 0.05f;
			if (localScale2.x < 0.5f)
			{
				localScale2.x = 0.5f;
			}
			if (localScale2.y < 0.5f)
			{
				localScale2.y = 0.5f;
			}
			this.selectedObj.transform.localScale = localScale2;
		}
		if (this.doRotateObj && this.selectedObj)
		{
			this.selectedObj.transform.Rotate(new Vector3(0f, 0f, 1f), Space.Self);
		}
		if (Input.GetMouseButtonUp(0) && this.selectedObj)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			bool flag = Physics2D.Raycast(ray.origin, ray.direction);
			if (!flag && !this.isBusy())
			{
				this.disable();
			}
		}
	}
	public bool isBusy()
	{
		return EventSystem.current.currentSelectedGameObject != null;
	}
	public void enableAt(GameObject other, bool highlightOnly = false)
	{
		if (GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel") && GameObject.Find("LevelEditorCanvas/LEActionPanel/LESubMenus/BackPanel").activeSelf)
		{
			return;
		}
		float x = this.deleteButton.GetComponent<RectTransform>().localScale.x;
		if (highlightOnly)
		{
			this.selectedObj = other;
			this.highLightSelected(true);
			return;
		}
		Bounds bounds;
		if (other.tag == "baseline")
		{
			bounds = other.GetComponent<MeshCollider>().bounds;
		}
		else
		{
			bounds = other.GetComponent<Collider2D>().bounds;
		}
		Vector3 vector = Camera.main.WorldToScreenPoint(bounds.max);
		vector.z = this.deleteButton.gameObject.transform.position.z;
		Vector3 vector2 = Camera.main.WorldToScreenPoint(bounds.min);
		vector2.y = vector.y;
		float num = vector.x - vector2.x;
		if (num < 450f * x)
		{
			Debug.Log("J");
			vector.x += 360f * x;
			vector2.x -= 360f * x;
		}
		Vector3 vector3 = vector;
		Vector3 v = vector2;
		vector3.y += 530f * x;
		v.y += 530f * x;
		this.deleteButton.gameObject.transform.position = vector;
		this.deleteButton.gameObject.SetActive(true);
		if (other.tag != "baseline" && other.name != "FinishElements")
		{
			this.rotateButton.gameObject.transform.position = vector2;
			this.rotateButton.gameObject.SetActive(true);
		}
		if (other.tag != "baseline" && other.tag != "star" && !other.name.Contains("powerup") && other.name != "FinishElements")
		{
			this.sizePlusButton.gameObject.transform.position = v;
			this.sizePlusButton.gameObject.SetActive(true);
			this.sizeMinusButton.gameObject.transform.position = vector3;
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
		SpriteRenderer component = this.selectedObj.GetComponent<SpriteRenderer>();
		Color color = new Color(1f, 1f, 1f, 1f);
		if (doHighlight)
		{
			color = new Color(0.11f, 1f, 0f, 1f);
		}
		if (component)
		{
			component.color = color;
		}
		else
		{
			MeshRenderer component2 = this.selectedObj.GetComponent<MeshRenderer>();
			if (component2)
			{
				SpriteRenderer[] componentsInChildren = this.selectedObj.GetComponentsInChildren<SpriteRenderer>();
				componentsInChildren[0].enabled = doHighlight;
			}
		}
		if (this.selectedObj.name == "FinishElements")
		{
			GameObject[] array = GameObject.FindGameObjectsWithTag("Finish");
			foreach (GameObject gameObject in array)
			{
				SpriteRenderer component3 = gameObject.GetComponent<SpriteRenderer>();
				component3.color = color;
			}
		}
	}
	public void toggleAddFGButton(GameObject fg, bool toggle)
	{
		this.addFGButton.gameObject.SetActive(toggle);
		Bounds bounds;
		float x = this.deleteButton.GetComponent<RectTransform>().localScale.x;
		bounds = fg.GetComponent<MeshCollider>().bounds;
		Vector3 position = Camera.main.WorldToScreenPoint(bounds.max);
		position.z = this.addFGButton.gameObject.transform.position.z;
		position.y -= 530f * x;
		this.addFGButton.gameObject.transform.position = position;
	}
	public void disable()
	{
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
				this.selectedObj.GetComponentInParent<LevelGoal>().gameObject.SetActive(false);
				this.disable();
			}
			else
			{
				if (this.selectedObj.tag == "baseline")
				{
					LEForeground component = this.selectedObj.GetComponent<LEForeground>();
					component.positionCameraToRightMostObj();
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
