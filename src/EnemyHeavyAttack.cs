/*
 * A heavy `EnemyAttack` that plays "PunchingHeavy". Because it declares its own `OnEnable`, it
 * calls `CleanUpSandwich` here, and has a one-in-nine flavour line.
 */
using UnityEngine;

public class EnemyHeavyAttack : EnemyAttack
{
	public string[] flavourText;
	private int tenPercent = 9;

	void OnEnable () {
		CleanUpSandwich ();
		attackAnimName = "PunchingHeavy";
		int rng = Random.Range (0, tenPercent);
		if (rng == 0)
			EnemyFlavour ();
	}

	private void EnemyFlavour () {
		SpeechBubble.Speak (gameObject, flavourText[Random.Range (0, flavourText.Length)]);
	}
}
