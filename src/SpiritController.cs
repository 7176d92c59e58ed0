/*
 * Drifts the object upward along its local y by 0.008 units every frame, with no end.
 */
using UnityEngine;

public class SpiritController : MonoBehaviour {

	float ghostUp = 0.008f;

	void Update() {
		transform.Translate(new Vector3(0, ghostUp, 0), Space.Self);
	}
}
