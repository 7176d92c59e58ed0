/*
 * An enemy action that moves to a point fixed on enable, offset by `moveBy` from the start
 * position. With `relativeDirection` set, x is multiplied by `state.Direction()`. The walk or run
 * animation is set before the move and cleared after it.
 */
using UnityEngine;

public class EnemyMove : EnemyWaitSandwich
{
	public Vector2 moveBy = new Vector2 (-1f, 1f);
	public float speed = 0.1f;
	public bool relativeDirection = true;
	protected Vector2 end;
	
	void OnEnable () {
		CleanUpSandwich ();

		if (! relativeDirection)
			end = new Vector2 (moveBy.x + transform.position.x, moveBy.y + transform.position.y);
		else
			end = new Vector2 (state.Direction () * moveBy.x + transform.position.x, moveBy.y + transform.position.y);
	}
	
	protected override void FireBefore() {
		if (speed < walkRunLimit)
			animator.SetBool ("Walking", true);
		else
			animator.SetBool ("Running", true);
	}

	protected override bool SandwichAction () {
		// At a 0.02 s frame, `Time.deltaTime * 50` is 1, so this check gets `speed` per fixed
		// frame.
		if (SafetyCheck (speed * Time.deltaTime * 50)) {
			return true;
		} else {
			return Move (end.x, end.y, speed);
		}
	}
	
	protected override void FireAfter() {
		animator.SetBool ("Walking", false);
		animator.SetBool ("Running", false);
	}

	void OnDisable () {
	
	}
}
