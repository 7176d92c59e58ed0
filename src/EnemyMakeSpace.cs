using UnityEngine;

public class EnemyMakeSpace : EnemyMove
{	
	void OnEnable () {
		CleanUpSandwich ();

		// x is between moveBy.x and twice that, y within ±moveBy.y. The default (-1, 1) backs off
		// 1 to 2 units.
		Vector2 horizontalRandomValue = new Vector2 (Random.Range (moveBy.x, moveBy.x * 2), Random.Range (-moveBy.y, moveBy.y));
		if (! relativeDirection)
		    end = new Vector2 (horizontalRandomValue.x + transform.position.x, horizontalRandomValue.y + transform.position.y);
		else
			end = new Vector2 (state.Direction () * horizontalRandomValue.x + transform.position.x, horizontalRandomValue.y + transform.position.y);
	}
}
