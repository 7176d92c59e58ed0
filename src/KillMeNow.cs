/*
 * Destroys its own object delay seconds after Start runs.
 */
using UnityEngine;

public class KillMeNow : MonoBehaviour {

    public float delay;

	void Start () {
        Destroy(gameObject, delay);
	}

}
