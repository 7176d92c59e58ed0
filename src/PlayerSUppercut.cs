/*
 * Rising uppercut special. On entry it records the start height, moves the player to the
 * PlayerJump layer and caches the shadow's world height. Each frame it raises the player along
 * jumpCurve, keeps the shadow on the ground and pushes it forward with a momentum that decays
 * quickly. When the curve brings it back to the baseline it sets Landed, and the next frame
 * changes to Idle. Leaving the state restores the Player layer and plays the landing sound.
 */
using UnityEngine;

public class PlayerSUppercut : PlayerState {

	public float jumpHeight = 1;

	private Vector3 jumpBaseline;
	/// <summary>
	/// heightBaseline is the curve's zero point. jumpBaseline is the landing height, which
	/// BaselineBoost can raise.
	/// </summary>
	private Vector3 heightBaseline;
	
	float y;

	public AnimationCurve jumpCurve;

	public AudioClip landSFX;
    public AudioClip[] uppercutSFX;

    public GameObject attackParticleText;
	GameObject particleObject;

	Transform shadow;

	float shadowHeight;

	float momentum;
	/// <summary>
	/// Momentum is divided by 1.5 every frame: 65, 43.3, 28.9, and about 1.13 after ten frames.
	/// </summary>
	float initialMomentum = 65f;

	float particlePosX = 2;
	float particlePosY = 2;
	
	public hitStruct pow = new hitStruct {x = 0.3f, y = 0.25f, w = 1.5f, h = 2.8f, damage = 125, kb = 7.5f, kbAngle = 85f, lifespan = 0.75f};

	void OnEnable() {
		
		animator.SetBool ("Running", false);
        soundPlayer.PlayOneShot(uppercutSFX[Random.Range(0, uppercutSFX.Length)]);

		jumpBaseline = transform.position;
        
        heightBaseline = transform.position;
        y = 0;

        animator.SetBool("Landed", false);
        animator.SetBool("Uppercut", true);

        gameObject.layer = LayerMask.NameToLayer("PlayerJump");

        shadow = transform.FindChild("Shadow");
		// The shadow is a child and would rise with the player, so its world y is saved here and
		// restored every frame.
		shadowHeight = shadow.position.y;

        momentum = initialMomentum;

    }

	void Update () {

		// Landing is flagged on one frame and acted on at the start of the next, so that frame's
		// position and velocity updates finish first.
		if (animator.GetBool("Landed"))
        {
            animator.SetBool("Landed", false);
            state.Change("Idle");
            return;
        }

        
        // y is the elapsed time in seconds, fed to the curve. Height is heightBaseline.y +
        // jumpCurve(y) * jumpHeight.
        y += Time.deltaTime;
		transform.position = new Vector3 (transform.position.x, 
		                                       heightBaseline.y + jumpCurve.Evaluate(y) * jumpHeight, 
		                                transform.position.z);
		shadow.position = new Vector3 (shadow.position.x, 
		                               shadowHeight, 
		                               shadow.position.z);
		
		// If jumpCurve is at or below zero just after t = 0, the move lands on its first frame.
		if(transform.position.y <= jumpBaseline.y) {
			transform.position = new Vector3 (transform.position.x, jumpBaseline.y, transform.position.z);
			shadow.position = new Vector3 (shadow.position.x, shadowHeight, shadow.position.z);

            animator.SetBool("Uppercut", false);
            animator.SetBool("Landed", true);
        }

        // Horizontal velocity with the facing sign, with vertical velocity zeroed. The height
        // itself is set directly above.
        body.velocity = new Vector3(player.Direction() * momentum, 0, 0);
        momentum /= 1.5f;
	}

	void uppercutHit() {
		Hit(pow.x, pow.y, pow.w, pow.h, pow.damage, pow.kb, pow.kbAngle, pow.lifespan);

		AttackParticle();
	}
	
	void OnDisable() {

       gameObject.layer = LayerMask.NameToLayer("Player");

        // This plays whenever the state is left, whether it landed or was ended some other way.
        soundPlayer.PlayOneShot(landSFX);
    }

	/// <summary>
	/// Only jumpBaseline.y is read, so the zeroed x and z from Set do not change landing. The
	/// shadow height rises by the same amount.
	/// </summary>
	public void BaselineBoost(float heightBoost) {
		jumpBaseline.Set (0, jumpBaseline.y + heightBoost, 0);
		shadowHeight += heightBoost;
	}

	void AttackParticle() {
		particleObject = Instantiate(attackParticleText, transform.position, Quaternion.identity);
		particleObject.transform.Translate (particlePosX*player.Direction (), particlePosY, 0);
	}
}
