/*
 * Scrolls this renderer's main texture horizontally by speed per fixed step and pins the vertical
 * offset at 1.01.
 */
using UnityEngine;

public class Scrolling : MonoBehaviour {

	float lastOffset;
	float lastCamPos;
	public float speed = 1f;

	void Start () {
		lastCamPos = Camera.main.transform.position.x;
	}

    void FixedUpdate()
    {
		float difCamPos = Camera.main.transform.position.x - lastCamPos;

		Vector2 offset = new Vector2();

		lastCamPos = Camera.main.transform.position.x;

		// With speed 1 and a 0.02 s fixed step, offset.x grows by 0.02 each step.
		offset.x = lastOffset + Time.deltaTime * speed;
		offset.y = 1.01f;

        GetComponent<Renderer>().material.mainTextureOffset = offset;
		lastOffset = GetComponent<Renderer>().material.mainTextureOffset.x;
    }



	void Update () {
		
	}

}
