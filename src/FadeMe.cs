/*
 * Fades its UI text to transparent over fadeLength seconds and destroys the object just after the
 * fade ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeMe : MonoBehaviour {

    public float fadeLength = 0.25f;

    void Start () {
        Text text = GetComponent<Text>();
        text.CrossFadeAlpha(0, fadeLength, true);
        Destroy(gameObject, fadeLength + 0.01f);
    }

}
