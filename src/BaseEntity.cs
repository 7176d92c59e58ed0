/*
 * Base for entities with HP: it turns a hitbox contact into a "GetHit" state change and keeps
 * sprite draw order in step with screen height.
 */
using UnityEngine;

public class BaseEntity : StateEntity
{
	public int HP = 100;
	[HideInInspector]
	public int maxHP;

	protected void GetHitTrigger (GameObject c) {
		if (gameObject.layer == LayerMask.NameToLayer ("PlayerJump"))
			return;
		
		Hitbox hitbox = c.GetComponent<Hitbox> ();
		GetHitState hitByState = GetComponent<GetHitState> ();
		// Copies the hit data into `GetHitState` first, so the "GetHit" state can read it once
		// `Change` is called.
		hitByState.lastHit.damage = hitbox.damage;
		hitByState.lastHit.kb = hitbox.kb;
		hitByState.lastHit.kbAngle = hitbox.kbAngle;

		if (hitbox.transform.rotation.y != 0)
			hitByState.lastHit.direction = -1;
		else
			hitByState.lastHit.direction = 1;
		Change ("GetHit");
	}

	public float Direction () {
		if (transform.rotation.y == 0)
			return 1.0f;
		return -1.0f;
	}

	void FixedUpdate () {
		SpriteRenderer spr = GetComponent<SpriteRenderer>();
		// Higher entities draw behind lower ones. For example, y 2 at 100 pixels per unit gives
		// order -200.
		spr.sortingOrder = (int)(-((transform.position.y) * spr.sprite.pixelsPerUnit));
	}
}
