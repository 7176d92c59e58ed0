/*
 * A melee action: the enemy closes in on the nearest player and, once within `attackRange`, spawns
 * the `pow` hitbox, plays a punch sound and spawns a spark. Subclasses set `attackAnimName` on
 * enable.
 */
using UnityEngine;

public class EnemyAttack : EnemyWaitSandwich
{
	public float attackRange = 1f;
	public float attackMoveSpeed = 0.125f;
	public bool honourable = true;
	public bool cantDealWithJumps;
	public AudioClip[] punchSFX;
	public GameObject particleEffectSpark;
	public State.hitStruct pow = new State.hitStruct{x = 0.55f, y = -0.33f, w = 0.7f, h = 0.4f, damage = 18, kb = 0.5f, lifespan = 0.15f};
	private GameObject particleObject;
	private float particlePosX = 1.0f;
	private float particlePosY = -0.4f;
	protected string attackAnimName;

	void OnEnable () {
		CleanUpSandwich ();
	}
	
	protected override void FireBefore() {
		if (attackMoveSpeed < walkRunLimit)
			animator.SetBool ("Walking", true);
		else
			animator.SetBool ("Running", true);
	}
	
	protected override bool SandwichAction () {
		if (honourable) {
			// An honourable enemy stands still and reports not done while the player is in
			// "GetHit".
			if (nearestPlayer.GetComponent<PlayerBase>().currentState == "GetHit") {
				animator.SetBool ("Walking", false);
				animator.SetBool ("Running", false);
				return false;
			}
		}
		// Walk or run is chosen by walkRunLimit and set again on every call, so an honourable
		// enemy walks again once the player has recovered.
		if (attackMoveSpeed < walkRunLimit)
			animator.SetBool ("Walking", true);
		else
			animator.SetBool ("Running", true);

		FaceOpponent ();

		bool returnValue = false;
		if (IsPlayerJumping (nearestPlayer)) {
			// Either way, against a jumping player it only approaches their shadow at
			// `attackRange` plus 1 and never hits. With `cantDealWithJumps` set, reaching that
			// point returns true. Otherwise the result is thrown away, so it keeps closing in.
			if (cantDealWithJumps) {
				returnValue = Approach (nearestPlayer.transform.FindChild ("Shadow").gameObject, attackRange + 1f, attackMoveSpeed);
				if (returnValue) {
					animator.SetBool ("Walking", false);
					animator.SetBool ("Running", false);
				}
			} else {
				Approach (nearestPlayer.transform.FindChild ("Shadow").gameObject, attackRange + 1f, attackMoveSpeed);
			}
		} else {
			returnValue = Approach (nearestPlayer, attackRange, attackMoveSpeed);
			if (returnValue) {
				// This hits on each call where `Approach` returns true.
				GenericHit ();
				animator.SetBool ("Walking", false);
				animator.SetBool ("Running", false);
				animator.SetBool (attackAnimName, true);
			}
		}

		// A passing `SafetyCheck` returns true whatever the approach result was.
		if (SafetyCheck(attackMoveSpeed))
			return true;
		return returnValue;
	}

	private void GenericHit () {
		Hit (pow.x, pow.y, pow.w, pow.h, pow.damage, pow.kb, pow.kbAngle, pow.lifespan);
		soundPlayer.PlayOneShot(punchSFX[Random.Range(0, punchSFX.Length)]);
		PunchParticle ();
	}

	void PunchParticle () {
		particleObject = Instantiate (particleEffectSpark, transform.position, Quaternion.identity);
		// Moves the spark 1 unit toward where the enemy faces and 0.4 units down.
		particleObject.transform.Translate (
			particlePosX * enemy.Direction (),
			particlePosY,
			0
			);
	}

	void OnDisable () {
		animator.SetBool ("Walking", false);
		animator.SetBool ("Running", false);
		// `attackAnimName` is set in the subclass's `OnEnable`.
		animator.SetBool (attackAnimName, false);
	}
}
