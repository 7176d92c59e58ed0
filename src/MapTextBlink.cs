/*
 * Toggles the child NameText label every blinkSpeed seconds so that it blinks; the child is looked
 * up again at each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapTextBlink : MonoBehaviour {

    float blinkTimer;
    public float blinkSpeed = 0.2f;

    void Start() {
        blinkTimer = blinkSpeed;
    }

    void Update() {
        blinkTimer -= Time.deltaTime;
        if(blinkTimer < 0f) {
            Text text = transform.FindChild("NameText").GetComponent<Text>();
            text.enabled = !text.enabled;
            blinkTimer = blinkSpeed;
        }
    }
}
