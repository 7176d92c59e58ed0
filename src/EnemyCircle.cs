/*
 * An enemy action that circles the nearest player by `amountToCircle` at `kungFuSpeed` while
 * facing them. Unlike its sibling actions, it sets the walk or run animation in `OnEnable`. It
 * says a flavour line one time in nine.
 */
using UnityEngine;

public class EnemyCircle : EnemyWaitSandwich
{	public string[] flavourText;
	public float amountToCircle = 45f;
	public float kungFuSpeed = 0.025f;
	private int tenPercent = 9;
	
	void OnEnable () {
		int rng = Random.Range (0, tenPercent);
		if (rng == 0)
			EnemyFlavour ();

		CleanUpSandwich ();	

		if (kungFuSpeed < walkRunLimit)
			animator.SetBool ("Walking", true);
		else
			animator.SetBool ("Running", true);
	}
	
	protected override bool SandwichAction () {
		if (SafetyCheck (kungFuSpeed)) {
			return true;
		} else {
			FaceOpponent ();
			// The result of `Circle` is passed straight back.
			return Circle (nearestPlayer, amountToCircle, kungFuSpeed);
		}
	}
	
	void OnDisable () {
		animator.SetBool ("Walking", false);
		animator.SetBool ("Running", false);
		// A circle ended early by SafetyCheck starts afresh next time.
		rotationSteps = -1;
	}

	private void EnemyFlavour () {
		SpeechBubble.Speak (gameObject, flavourText[Random.Range (0, flavourText.Length)]);
	}
}
