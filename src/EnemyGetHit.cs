/*
 * After the base "downed" handling, this may say a flavour line one time in nine. It starts the
 * get-up animation only when the body has fully stopped and HP is still above zero.
 */
using UnityEngine;

public class EnemyGetHit : GetHitState
{
	public string[] flavourText;
	private int tenPercent = 9;

	protected override void Downed () {
		base.Downed ();


		int rng = Random.Range (0, tenPercent);
		if (rng == 0)
			EnemyFlavour ();
		
		if (body.velocity.magnitude == 0.0f && baseEntity.HP > 0)
			animator.SetBool ("HitGetUp", true);
	}

	private void EnemyFlavour () {
		SpeechBubble.Speak (gameObject, flavourText[Random.Range (0, flavourText.Length)]);
	}
}
