using UnityEngine;

/// <summary>
/// Dash punch entered from running. Unless "Punch" completes a special, it plays a miss sound,
/// starts RunningPunch and names Idle as the next state. While enabled it slides forward. On enemy
/// contact it plays a hit sound and spawns a text particle two units ahead and 0.4 units lower.
/// </summary>
public class PlayerRunningPunch : PlayerState {


	public AudioClip[] punchSFX;
	public AudioClip[] missSFX;

	public GameObject[] attackParticleText;
	GameObject particleObject;

	public float momentumSpeed = 0.1f;

	float particlePosX = 2;
	float particlePosY = -0.4f;


	/// <summary>
	/// A narrow, tall box (0.5 by 1.95), larger than the standing punch, that deals 33 damage.
	/// </summary>
	public hitStruct pow = new hitStruct {x = 0.45f, y = -0.2f, w = 0.5f, h = 1.95f, damage = 33 ,kb = 2f, lifespan = 0.35f};


	void OnEnable () {
		if(CheckCombo ("Punch"))
			return;

		soundPlayer.clip = missSFX[Random.Range(0,missSFX.Length)];
		soundPlayer.Play();


        animator.SetBool("RunningPunch", true);
		// This makes the end of the punch lead to Idle rather than back to Run.
		state.nextState = "Idle";
	}

	void Update() {
		// The slide runs every frame until the state is disabled. Nothing in this component slows
		// it down.
		transform.Translate(new Vector3(momentumSpeed,0,0), Space.Self);
	}

	void OnDisable () {
		animator.SetBool ("RunningPunch", false);
		// Clears Running as well, since the run state handed over here.
		animator.SetBool ("Running", false);
	}

	void runningPunchHit() {
		Hit(pow.x, pow.y, pow.w, pow.h, pow.damage, pow.kb, pow.kbAngle, pow.lifespan);
	}

	void OnTriggerEnter2D(Collider2D other) {
		// The miss sound is stopped and replaced only when an enemy is touched, so a whiff keeps
		// the miss sound.
		if(other.tag == "Enemy" && enabled) {
            soundPlayer.Stop();
            soundPlayer.clip = punchSFX[Random.Range(0, punchSFX.Length)];
            soundPlayer.Play();

            AttackParticle();
		}
	}

	void AttackParticle() {
		particleObject = Instantiate(attackParticleText[Random.Range(0, attackParticleText.Length)], transform.position, Quaternion.identity);
		particleObject.transform.Translate (particlePosX*player.Direction (), particlePosY, 0);
	}
}
