using UnityEngine;

public class ForeGroundMover : MonoBehaviour
{

	 public float width  = 14.22f;
	 public float height;
	 private Vector3 backPos;

	 private float X;
	 private float Y;
	
	// Called once the object has left the camera's view
	void OnBecameInvisible ()
	{
		Debug.Log("in");
		backPos = gameObject.transform.position;
		print(backPos );

		// Moves the object ahead by twice width and height. With width 14.22 that is 28.44
		// units.
		X = backPos.x + width * 2; 
		Y = backPos.y + height * 2;
		
	gameObject.transform.position= new Vector3(X,Y, backPos.z);	
	  
	
	}
	

}
