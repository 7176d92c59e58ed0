/*
 * Moves the object by the camera's movement times `xSpeed` and `ySpeed`. A value of 1 keeps pace
 * with the camera and 0 leaves it fixed.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
	private Camera cam;
	public float xSpeed;
	public float ySpeed;
	private float lastCamX;
	private float lastCamY;

	// Use this for initialization
	void Start ()
	{
		// This uses whichever `Camera` is found first.
		cam = GameObject.FindObjectOfType<Camera>();
		lastCamX = cam.transform.position.x;
		lastCamY = cam.transform.position.y;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (cam.transform.position.x != lastCamX) {
			float diffX = cam.transform.position.x - lastCamX;
			// Only the change since the last frame is applied, so the offsets add up over time.
			transform.Translate (diffX * xSpeed, 0.0f, 0.0f);
			lastCamX = cam.transform.position.x;
		}

		if (cam.transform.position.y != lastCamY) {
			float diffY = cam.transform.position.y - lastCamY;
			transform.Translate (0.0f, diffY * ySpeed, 0.0f);
			lastCamY = cam.transform.position.y;
		}
	}
}
