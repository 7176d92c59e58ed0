/*
 * Shows a text bubble above a game object. Any bubble already under that object is destroyed, and
 * a new one is loaded from resources and parented to the speaker. It is placed above the sprite's
 * top edge, raised by half the speech box's height, given the message, and destroyed after 0.05
 * seconds per character. Each frame the bubble resets its rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour {

    public static void Speak(GameObject self, string message) {
        Transform bubble = self.transform.FindChild("SpeechBubble");
        if(bubble) {
            Destroy(bubble.gameObject);
        }
        GameObject bubbleGO = Instantiate(Resources.Load("World Elements/SpeechBubble")) as GameObject;
        SpeechBubble speechBubbleScript = bubbleGO.GetComponent<SpeechBubble>();
        speechBubbleScript.gameObject.name = "SpeechBubble";
        speechBubbleScript.gameObject.transform.SetParent(self.transform);
        speechBubbleScript.transform.position = self.transform.position;
        speechBubbleScript.transform.Translate(0, self.GetComponent<SpriteRenderer>().bounds.size.y / 2, 0);
        float yOffset = speechBubbleScript.transform.FindChild("BubbleSize/SpeechBox").gameObject.GetComponent<RectTransform>().rect.height / 2;
        // Converts the box's half height from UI pixels to world units at 100 pixels per unit.
        float pixelsPerUnit = 100.000f;
        speechBubbleScript.transform.Translate(0, yOffset / pixelsPerUnit, 0);
        speechBubbleScript.SetText(message);
        float delay = 0.05f;
        // A 40-character message stays up for 2 seconds.
        Destroy(speechBubbleScript.gameObject, delay*message.Length);
    }

    void SetText(string text) {
        Text[] texts = GetComponentsInChildren<Text>();
        foreach(Text textComp in texts) {
            textComp.text = text;
        }
    }

    void Update() {
        // Sets the world rotation to identity, so the bubble stays upright whatever the speaker's
        // rotation.
        transform.rotation = Quaternion.identity;
    }

}
