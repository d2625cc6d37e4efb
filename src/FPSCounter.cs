using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	public float updateInterval = 0.5F;
 
	private float accum   = 0; 
	private int   frames  = 0; 
	private float timeleft;  
 
	// Use this for initialization
	void Start ()
	{
		// The countdown starts at one full interval, while the frame count and accumulated time
		// start at zero.
		timeleft = updateInterval;  

        GetComponent<GUIText>().text = string.Empty;
	}
	
	// Update is called once per frame
	void Update ()
	{
		timeleft -= Time.deltaTime;
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		// Shows the average over the interval, then starts counting again.
		if (timeleft <= 0.0f) {
			GetComponent<GUIText>().text = (accum / frames).ToString ("f2") + " FPS";
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
