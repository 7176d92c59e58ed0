/*
 * Dash kick entered from running. Unless adding "Kick" to the combo triggers a special, it plays a
 * miss sound, starts the RunningKick animation and names Idle as the next state. While enabled it
 * slides forward every frame. An enemy contact swaps in a hit sound and spawns a text particle two
 * units ahead.
 */
using UnityEngine;

public class PlayerRunningKick : PlayerState {


	public AudioClip[] kickSFX;
	public AudioClip[] missSFX;

	public GameObject[] attackParticleText;
	GameObject particleObject;

	public float momentumSpeed = 0.1f;

	float particlePosX = 2;
	/// <summary>
	/// Never assigned, so it stays 0 and the text spawns level with the player.
	/// </summary>
	float particlePosY;

	public hitStruct pow = new hitStruct {x = 0.525f, y = -0.15f, w = 1.7f, h = 0.4f, damage = 40, kb = 4f, lifespan = 0.3f};

	void OnEnable () {
		if(CheckCombo ("Kick"))
			return;		
		
		soundPlayer.clip = missSFX[Random.Range(0,missSFX.Length)];
		soundPlayer.Play();

        animator.SetBool ("RunningKick", true);
        // In StateEntity.End a non-null nextState wins over swapping back to lastState, so the
        // kick ends in Idle rather than in Run.
        state.nextState = "Idle";

	}
	
void Update() {
			// Moves momentumSpeed along local x each frame. Local x follows the facing, so the
			// slide always goes forward.
			transform.Translate(new Vector3(momentumSpeed,0,0), Space.Self);
				}

	void OnDisable () {
		animator.SetBool ("RunningKick", false);
		// Running is cleared here too, because this state is entered straight from the run.
		animator.SetBool ("Running", false);
	}
	
	void runningKickHit() {
		Hit(pow.x, pow.y, pow.w, pow.h, pow.damage, pow.kb, pow.kbAngle, pow.lifespan);
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "Enemy" && enabled) {
            soundPlayer.Stop();
            soundPlayer.clip = kickSFX[Random.Range(0, kickSFX.Length)];
            soundPlayer.Play();

            AttackParticle();
		}
	}

	void AttackParticle() {
		particleObject = Instantiate(attackParticleText[Random.Range(0, attackParticleText.Length)], transform.position, Quaternion.identity);
		particleObject.transform.Translate (particlePosX*player.Direction (), particlePosY, 0);
	}
}
