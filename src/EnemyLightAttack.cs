/*
 * A light `EnemyAttack` that plays "PunchingLight". It calls `CleanUpSandwich` in its own
 * `OnEnable` and has a one-in-nine flavour line.
 */
using UnityEngine;

public class EnemyLightAttack : EnemyAttack
{
	public string[] flavourText;
	private int tenPercent = 9;

	void OnEnable () {
		CleanUpSandwich ();
		attackAnimName = "PunchingLight";
		int rng = Random.Range (0, tenPercent);
		if (rng == 5)
			EnemyFlavour ();
	}

	private void EnemyFlavour () {
		SpeechBubble.Speak (gameObject, flavourText[Random.Range (0, flavourText.Length)]);
	}
}
