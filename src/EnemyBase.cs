using UnityEngine;

public class EnemyBase : BaseEntity
{
	public int confidence = 100;
	
	// Update is called once per frame
	void Update ()
	{

	}

	void OnTriggerEnter2D (Collider2D c) {
		// Only player hitboxes named Hitbox hurt. Dead enemies are handled by EnemyDie.
		if (currentState != "Die" && c.name == "Hitbox" && c.tag == "Player") {
			GetHitTrigger (c.gameObject);
		}
	}
}
