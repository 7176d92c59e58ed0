/*
 * An enemy action that moves toward the nearest player until it is `personalSpace` away. It walks
 * or runs depending on `walkRunLimit`, and on one enable in nine it says a random flavour line.
 */
using UnityEngine;

public class EnemyApproach : EnemyWaitSandwich
{
	public string[] flavourText;
	public float approachSpeed = 0.075f;
	public float personalSpace = 1f;
	private int tenPercent = 9;

	void OnEnable () {
		// `Random.Range(0, 9)` gives 0 to 8, so a 0 comes up one time in nine.
		int rng = Random.Range (0, tenPercent);
		if (rng == 0)
			EnemyFlavour ();
		CleanUpSandwich ();
	}

	protected override void FireBefore() {
		if (approachSpeed < walkRunLimit)
			animator.SetBool ("Walking", true);
		else
			animator.SetBool ("Running", true);
	}
	
	protected override bool SandwichAction () {
		// When `SafetyCheck` passes, it returns true right away without moving.
		if (SafetyCheck (approachSpeed)) {
			return true;
		} else {
			FaceOpponent ();
			if (IsPlayerJumping (nearestPlayer)) {
				// Against a jumping player it aims at their "Shadow" child, the ground point,
				// rather than at the airborne body.
				return Approach (nearestPlayer.transform.FindChild ("Shadow").gameObject, personalSpace, approachSpeed);
			} else {
				return Approach (nearestPlayer, personalSpace, approachSpeed);
			}
		}
	}
	
	protected override void FireAfter() {
		animator.SetBool ("Walking", false);
		animator.SetBool ("Running", false);
	}

	void OnDisable () {
	
	}

	private void EnemyFlavour () {
		SpeechBubble.Speak (gameObject, flavourText[Random.Range (0, flavourText.Length)]);
	}
}
