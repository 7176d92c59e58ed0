/*
 * Plays the sfx clip once on the AudioSource of audioSourceObject whenever the event system sends
 * this selected object a move event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSelectSound : MonoBehaviour, IMoveHandler {
    
    void IMoveHandler.OnMove(AxisEventData a)
    {
        audioSourceObject.GetComponent<AudioSource>().PlayOneShot(sfx);
    }
    
    public AudioClip sfx;
    public GameObject audioSourceObject;


}
