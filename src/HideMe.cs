/*
 * Hides the object's sprite when it starts, leaving the object and its other components active.
 */
using UnityEngine;

public class HideMe : MonoBehaviour {

    void Start () {
        GetComponent<SpriteRenderer>().enabled = false;
    }

}
