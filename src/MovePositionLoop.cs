/*
 * Slides the object toward a point one sprite width and/or height away, then jumps it back to the
 * start and repeats.
 */
using UnityEngine;

public class MovePositionLoop : MonoBehaviour
{
	private Vector3 startPos;
	private Vector3 endPos;
	public bool horizontalLoop;
	public bool verticalLoop;
	public bool goLeft;
	public bool goDown;
	public float speed;

	// Use this for initialization
	void Start ()
	{
		startPos = transform.position;

		float width, height;
		// The size comes from the renderer bounds at `Start`. Later resizing does not change the
		// loop.
		width = GetComponent<SpriteRenderer> ().bounds.size.x;
		height = GetComponent<SpriteRenderer> ().bounds.size.y;

		endPos = startPos;

		if (goLeft)
			width = -width;

		if (goDown)
			height = -height;
		
		if (horizontalLoop)
			endPos = new Vector3 (startPos.x + width, endPos.y, endPos.z);
		// With neither loop flag set, `endPos` equals `startPos`, so the object stays where it is.
		if (verticalLoop)
			endPos = new Vector3 (endPos.x, startPos.y + height, endPos.z);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// `speed` is units per frame and is not scaled by `deltaTime`.
		transform.position = Vector3.MoveTowards(transform.position, endPos, speed);

		if (transform.position == endPos)
			transform.position = startPos;
	}
}
