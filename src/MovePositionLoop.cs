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

		float value1, value2;
		// Travel is one sprite size per enabled axis. With neither loop flag set, endPos equals
		// startPos.
		value1 = GetComponent<SpriteRenderer> ().bounds.size.x;
		value2 = GetComponent<SpriteRenderer> ().bounds.size.y;

		endPos = startPos;

		if (goLeft)
			value1 = -value1;

		if (goDown)
			value2 = -value2;
		
		if (horizontalLoop)
			endPos = new Vector3 (startPos.x + value1, endPos.y, endPos.z);
		if (verticalLoop)
			endPos = new Vector3 (endPos.x, startPos.y + value2, endPos.z);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// speed is units per frame. MoveTowards lands exactly on endPos, which triggers the wrap.
		Vector3 moveBy = Vector3.MoveTowards(transform.position, endPos, speed);
		transform.position = moveBy;

		if (transform.position == endPos)
			transform.position = startPos;
	}
}
