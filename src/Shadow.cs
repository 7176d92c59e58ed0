/*
 * When an object tagged Player enters a Ledge trigger, raises its parent's jump baseline by the
 * ledge's heightBoost; on exit it lowers the baseline by the same amount, in both cases only while
 * PlayerJump is enabled.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D c) {
		if(c.gameObject.tag == "Ledge" && tag == "Player") {
			PlayerJump jump = transform.parent.GetComponent<PlayerJump>();
			if(jump.enabled) {
				jump.BaselineBoost(c.GetComponent<Ledge>().heightBoost);
			}
		}
	}

	void OnTriggerExit2D(Collider2D c) {
		if(c.gameObject.tag == "Ledge" && tag == "Player") {
			PlayerJump jump = transform.parent.GetComponent<PlayerJump>();
			if(jump.enabled) {
				jump.BaselineBoost(-c.GetComponent<Ledge>().heightBoost);
			}
		}
	}
}
