/*
 * Timed special. For lastsFor seconds the player steers freely, and each physics step spawns a
 * tiny hitbox of 1 damage that lives 0.01 s, so enemies in reach take steady small hits. A woosh
 * clip restarts whenever the sound source goes quiet. Enemy contacts refresh the punch combo timer
 * and can advance punchCount from 2 to 3 the way PlayerPunch does.
 */
using UnityEngine;

public class PlayerSJavimaki : PlayerState {

	public float speedX;
	public float speedY;

	float timer;

	public AudioClip[] hitSFX;
	public AudioClip[] wooshSFX;

	public GameObject[] attackParticleText;
	GameObject particleObject;

	public float lastsFor = 5f;

	float particlePosX = 1;
	float particlePosY = -0.4f;

	public hitStruct pow = new hitStruct {y = -0.2f, w = 2.15f, h = 0.825f, damage = 1, lifespan = 0.01f};

	
	/// <summary>
	/// Only the timer is reset on entry. The combo is not consulted.
	/// </summary>
	void OnEnable () {
		animator.SetBool("Javimaki", true);

		timer = lastsFor;
	}
	
	void FixedUpdate() {
		
		       // Starts a new woosh only when nothing is playing, so the woosh loops without
		       // cutting off a hit sound.
		       if (!soundPlayer.isPlaying) {
                soundPlayer.clip = wooshSFX[Random.Range(0, wooshSFX.Length)];
                soundPlayer.Play();
            }
		float x = Input.GetAxis("Horizontal"+ player.inputSuffix) * speedX;
		float y = Input.GetAxis("Vertical"+ player.inputSuffix) * speedY;

		// Inside FixedUpdate, Time.deltaTime is the fixed step. With a 0.02 s step, 5 s lasts 250
		// steps.
		timer -= Time.deltaTime;
		
		if(timer <= 0) {
            //Go back to base state
            state.Change("Idle");

			return;
		}

		// Same facing flip as PlayerMove. Local +x points left after the 180° turn, so x is made
		// positive.
		if(x > 0) {
			transform.rotation = Quaternion.identity;
		} else if(x < 0) {
			transform.rotation = new Quaternion(0,180,0,0);
			x = -x;
		}

		transform.Translate(x, y, 0);

		// A new hitbox is spawned on every step the state survives.
		Hit(pow.x, pow.y, pow.w, pow.h, pow.damage, pow.kb, pow.kbAngle, pow.lifespan);
	}

	void OnDisable () {
	    animator.SetBool("Javimaki", false);
	}

	void OnTriggerEnter2D(Collider2D other) {

        
        if (other.tag == "Enemy" && enabled) {
			player.punchComboTimer = player.punchComboDissipateTime;
			if(player.punchCount == 2)
				player.punchCount++;

            soundPlayer.clip = hitSFX[Random.Range(0, hitSFX.Length)];
            // A hit sound plays only if the source is silent, so rapid contacts do not stack
            // sounds.
            if (!soundPlayer.isPlaying)
            {
            soundPlayer.Play();
        }

            AttackParticle();
		}
	}


	void AttackParticle() {
		particleObject = Instantiate(attackParticleText[Random.Range(0, attackParticleText.Length)], transform.position, Quaternion.identity);
		particleObject.transform.Translate (particlePosX*player.Direction (), particlePosY, 0);
	}
}
