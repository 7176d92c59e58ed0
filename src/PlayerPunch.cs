/*
 * Three-step punch chain. player.punchCount counts the steps and PlayerSJavimaki shares it. The
 * first two presses play Punching and Punching2 and use pow. The finisher, Punching3 with
 * powFinisher, plays only if the second punch landed: a hit at count 2 raises it to 3. A second
 * punch that missed leaves the count at 2, so the next press resets it to 0 and starts over.
 */
using UnityEngine;

public class PlayerPunch : PlayerState {


	public AudioClip[] punchSFX;
	public AudioClip[] missSFX;

	public GameObject[] attackParticleText;
	GameObject particleObject;

	float particlePosX = 1;
	float particlePosY = -0.4f;


	/// <summary>
	/// kbAngle is not set for either box, so both knock back at angle 0.
	/// </summary>
	public hitStruct pow = new hitStruct {x = 0.6f, y = -0.33f, w = 1f, h = 0.4f, damage = 12 ,kb = 0.1f, lifespan = 0.15f};
	public hitStruct powFinisher = new hitStruct {x = 0.65f, y = -0.4f, w = 0.9f, h = 1.1f, damage = 25 ,kb = 2f, lifespan = 0.25f};

	void OnEnable () {
		if(CheckCombo ("Punch"))
			return;

		soundPlayer.clip = missSFX[Random.Range(0,missSFX.Length)];
		soundPlayer.Play();

		// A count of 2 here means the second punch did not connect, so the chain restarts.
		if(player.punchCount == 2)
			player.punchCount = 0;

		if(player.punchCount == 0) {
            animator.SetBool("Punching", true);
            player.punchCount += 1;
		} else if(player.punchCount == 1) {
            animator.SetBool("Punching2", true);
            player.punchCount += 1;
		} else if(player.punchCount == 3) {
            animator.SetBool("Punching3", true);
            player.punchCount = 0;
		}
	}

	void punchOneHit() {
		Hit(pow.x, pow.y, pow.w, pow.h, pow.damage, pow.kb, pow.kbAngle, pow.lifespan);
	}

	void punchTwoHit() {
		Hit(pow.x, pow.y, pow.w, pow.h, pow.damage, pow.kb, pow.kbAngle, pow.lifespan);
	}

	void punchThreeHit() {
		Hit(powFinisher.x, powFinisher.y, powFinisher.w, powFinisher.h, powFinisher.damage, powFinisher.kb, powFinisher.kbAngle, powFinisher.lifespan);
	}
	
	/// <summary>
	/// Clears all three flags, since any one of them may be the one set.
	/// </summary>
	void OnDisable () {
        animator.SetBool("Punching", false);
        animator.SetBool("Punching2", false);
        animator.SetBool("Punching3", false);
    }

	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "Enemy" && enabled) {
			// Each landed punch refreshes player.punchComboTimer to punchComboDissipateTime.
			player.punchComboTimer = player.punchComboDissipateTime;
			if(player.punchCount == 2)
				player.punchCount++;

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
