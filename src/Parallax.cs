using UnityEngine;

public class Parallax : MonoBehaviour
{
	private Camera cam;
	public float xSpeed;
	public float ySpeed;
	private float deltaX;
	private float deltaY;

	// Use this for initialization
	void Start ()
	{
		// Uses whichever camera is found first.
		cam = GameObject.FindObjectOfType<Camera>();
		deltaX = cam.transform.position.x;
		deltaY = cam.transform.position.y;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Follows camera movement scaled by speed: 1 tracks the camera, 0 stays put, 0.5 moves
		// half as far.
		if (cam.transform.position.x != deltaX) {
			float diffX = cam.transform.position.x - deltaX;
			transform.Translate (diffX * xSpeed, 0.0f, 0.0f);
			deltaX = cam.transform.position.x;
		}

		if (cam.transform.position.y != deltaY) {
			float diffY = cam.transform.position.y - deltaY;
			transform.Translate (0.0f, diffY * ySpeed, 0.0f);
			deltaY = cam.transform.position.y;
		}
	}
}
