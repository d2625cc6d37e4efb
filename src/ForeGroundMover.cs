using UnityEngine;

public class ForeGroundMover : MonoBehaviour
{

	 public float width  = 14.22f;
	 public float height;
	 private Vector3 backPos;

	 private float X;
	 private float Y;
	
	// Update is called once per frame
	void Update ()
	{
		Debug.Log("in");
		backPos = gameObject.transform.position;
		print(backPos );

		// Each frame moves the object by twice width and height. With width 14.22 that is 28.44
		// units per frame.
		X = backPos.x + width * 2; 
		Y = backPos.y + height * 2;
		
	gameObject.transform.position= new Vector3(X,Y, 0);	
	  
	
	}
	

}
