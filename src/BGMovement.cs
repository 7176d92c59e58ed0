using UnityEngine;

public class BGMovement : MonoBehaviour
{
	private Vector3 backPos;
	public float width;
	public float height;
	private float X;
	private float Y;
	
	/// <summary>
	/// When off-screen, the tile moves past its position by twice its size, then shifts 0.1 units left.
	/// </summary>
	void OnBecameInvisible (){
		backPos = transform.position;
		print (backPos);
		X = backPos.x + width * 2;
		Y = backPos.y + height * 2;
		gameObject.transform.position = new Vector3 (X, Y, 0);
		transform.Translate (-0.1f, 0, 0);
	}
	
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
