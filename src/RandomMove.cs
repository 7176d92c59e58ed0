/*
 * Pushes the object every physics step with a force whose size and direction are picked at random
 * once at start, scaled by the player's facing.
 */
using UnityEngine;

public class RandomMove : MonoBehaviour {

	Rigidbody2D rb2D;
	public float minForce = 10f;
	public float maxForce = 20f;
	float force;
	float goX;
	float goY;
	
	void Start () {
		rb2D = GetComponent<Rigidbody2D>();
		force = Random.Range(minForce, maxForce);
		goX = Random.Range(0f, 1f);
		goY = Random.Range(0f, 1f);
	}
	
	void FixedUpdate () {
		// Flipping y for a negative facing keeps the vertical push upward on both sides: a facing
		// of -1 gives (-goX, goY) times force.
		if(PlayerState.instance.player.Direction() >= 0) {
			rb2D.AddForce(PlayerState.instance.player.Direction() * force * new Vector3(goX, goY, 0f));
		} else {
			rb2D.AddForce(PlayerState.instance.player.Direction() * force * new Vector3(goX, -goY, 0f));
		}
	}
}
