/*
 * Like `EnemyMove`, but with a random target: x between `moveBy.x` and twice that, y between
 * `-moveBy.y` and `moveBy.y`.
 */
using UnityEngine;

public class EnemyMakeSpace : EnemyMove
{	
	void OnEnable () {
		CleanUpSandwich ();

		// With the default (-1, 1), x falls between -1 and -2, and y between -1 and 1.
		Vector2 randomOffset = new Vector2 (Random.Range (moveBy.x, moveBy.x * 2), Random.Range (-moveBy.y, moveBy.y));
		if (! relativeDirection)
		    end = new Vector2 (randomOffset.x + transform.position.x, randomOffset.y + transform.position.y);
		else
			end = new Vector2 (state.Direction () * randomOffset.x + transform.position.x, randomOffset.y + transform.position.y);
	}
}
