/*
 * The death state. It plays the death animation and sound, drops `coins` coins spread over time,
 * and makes its collider a trigger. While dead and not sliding sideways, a player hitbox knocks
 * the body upward and drops one more coin.
 */
using UnityEngine;

public class EnemyDie : EnemyState
{
	public string[] flavourText;
	public AudioClip[] dieSFX;
	public int coins = 1;
	public float fountainHeight = 1.0f;
	private float coinSpawnDelay = 0.05f;
	private int tenPercent = 9;

	void OnEnable () {
		int rng = Random.Range (0, tenPercent);
		// 5 out of 0 to 8 gives a one-in-nine chance.
		if (rng == 5)
			EnemyFlavour ();

		animator.SetBool ("Dead", true);
	
		for (int i = 0; i < coins; i += 1) {
			// Coins are staggered 0.05 s apart. For example, 3 coins drop at 0, 0.05 and 0.1 s.
			Invoke("DropCoin", i * coinSpawnDelay);
		}
		// As a trigger, the body no longer blocks anything, and player hitboxes reach it through
		// `OnTriggerEnter2D`.
		GetComponent<BoxCollider2D> ().isTrigger = true;
		soundPlayer.PlayOneShot(dieSFX[Random.Range(0, dieSFX.Length)]);
	}

	void OnTriggerEnter2D (Collider2D c) {
		if (enemy.currentState == "Die") {
			// A zero x velocity means it only reacts again once the body has stopped sliding
			// sideways.
			if (GetComponent<Rigidbody2D> ().velocity.x == 0.0f && c.name == "Hitbox" && c.tag == "Player") {
				Hitbox hit = c.GetComponent<Hitbox> ();
				float kbRads = Mathf.Deg2Rad * hit.kbAngle;
				Vector2 kbForce = new Vector2 (Mathf.Cos (kbRads), Mathf.Sin (kbRads)); // get angle force
				kbForce *= hit.kb; // apply to the force itself
				// For example, an angle of 30 and `kb` 2 give (1.73, 1.0). A downward y is flipped
				// upward.
				kbForce.Set (kbForce.x, Mathf.Abs (kbForce.y)); // no negative y
				body.gravityScale = 5.0f;
				body.drag = 0.0f;
				body.AddForce (kbForce, ForceMode2D.Impulse);
				DropCoin ();
			}	
		}
	}

	private void DropCoin () {
		// Coins are skipped while the sprite is off screen, including the ones scheduled in
		// `OnEnable`.
		if (! GetComponent<SpriteRenderer> ().isVisible)
			return;
		GameObject coin = Instantiate (Resources.Load ("World Elements/CoinGold"), transform.position, Quaternion.identity) as GameObject;
		coin.transform.Translate (Random.Range (-0.25f, 0.25f), Random.Range (-0.75f, -1.1f), 0);
		coin.GetComponent<Rigidbody2D>().velocity = new Vector3 (Random.Range (-1.5f, 1.5f), 0, 0); // spread pickups
		coin.GetComponent<CoinBounce>().bounceHeight = fountainHeight; // small fountain
	}

	private void EnemyFlavour () {
		SpeechBubble.Speak (gameObject, flavourText[Random.Range (0, flavourText.Length)]);
	}
}
