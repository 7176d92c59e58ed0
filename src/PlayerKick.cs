/*
 * Kick state. On entry it adds "Kick" to the player's combo. If that does not complete a special,
 * it plays a miss sound and raises the Kicking animator flag. kickHit spawns the pow hitbox
 * through Hit. When an enemy touches this object while the state is enabled, the miss sound is
 * swapped for a random hit sound and a text particle spawns ahead of the player.
 */
using UnityEngine;

public class PlayerKick : PlayerState {

	public AudioClip[] kickSFX;
	public AudioClip[] missSFX;

	public GameObject[] attackParticleText;
	GameObject particleObject;

	float particlePosX = 1;
	float particlePosY = -0.2f;

	/// <summary>
	/// x and y offset the box from the player, w and h size it, and kb is signed by facing inside
	/// Hit.
	/// </summary>
	public hitStruct pow = new hitStruct {x = 0.78f, y = -0.45f, w = 1f, h = 1.25f, damage = 20,kb = 1.5f, kbAngle = 30f, lifespan = 0.25f};
	void OnEnable () {
		// A true result means the combo triggered a special, so the miss sound and the kick
		// animation are skipped.
		if(CheckCombo ("Kick"))
			return;		
		soundPlayer.clip = missSFX[Random.Range(0,missSFX.Length)];
		soundPlayer.Play();
		animator.SetBool ("Kicking", true);
	}
	
	void OnDisable () {
		animator.SetBool ("Kicking", false);
	}

	void kickHit() {
		Hit(pow.x, pow.y, pow.w, pow.h, pow.damage, pow.kb, pow.kbAngle, pow.lifespan);
	}

	void OnTriggerEnter2D(Collider2D other) {
		// Unity also sends trigger messages to disabled components, so the enabled test lets only
		// the active state react.
		if(other.tag == "Enemy" && enabled) {
            soundPlayer.Stop();
            soundPlayer.clip = kickSFX[Random.Range(0, kickSFX.Length)];
            soundPlayer.Play();

            AttackParticle();
		}
	}

	void AttackParticle() {
		particleObject = Instantiate(attackParticleText[Random.Range(0, attackParticleText.Length)], transform.position, Quaternion.identity);
		// The particle has no rotation, so the x offset is multiplied by the facing. Facing -1
		// puts it at (-1, -0.2) from the player.
		particleObject.transform.Translate (particlePosX*player.Direction (), particlePosY, 0);
	}
}
