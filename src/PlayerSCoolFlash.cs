using UnityEngine;

/// <summary>
/// Screen-wide flash; a 20 by 20 hitbox hits everything nearby at once and Idle returns after the
/// recovery lag.
/// </summary>
public class PlayerSCoolFlash : PlayerState {

	public GameObject flashEffect;
	public AudioClip flashSFX;
	public float flashRecoveryLag = 1;
	
	public hitStruct pow = new hitStruct {w = 20, h = 20, damage = 25, lifespan = 0.25f};

	void OnEnable() {
		animator.SetBool ("Running", false);
		soundPlayer.PlayOneShot(flashSFX);

		GameObject newFlash = Instantiate(flashEffect);
		newFlash.transform.parent = transform;
		// The flash is parented at z 10 so it follows the player and sorts by depth.
		newFlash.transform.localPosition = new Vector3(0,0,10);

		Hit(pow.x, pow.y, pow.w, pow.h, pow.damage, pow.kb, pow.kbAngle, pow.lifespan);
		
		Invoke("EndFlash", flashRecoveryLag);
	}

	void EndFlash() {
		state.Change("Idle");
	}

	void OnDisable() {
		// A hit or death during the recovery lag takes over, so the pending return to Idle is dropped.
		CancelInvoke();
	}
}
