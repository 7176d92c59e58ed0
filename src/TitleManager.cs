/*
 * Runs the title screen. On start it destroys leftover players and the conductors' parent objects,
 * then shows a splash image over a black cover and fades the cover away. Buttons load scenes or
 * open a controls or credits overlay. While an overlay is open, menu navigation is off and a key
 * press closes it, except for the first key press after opening. UI input is disabled while the
 * splash is showing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class TitleManager : MonoBehaviour {

    bool controlsActive;
    bool creditsActive;
    public Image controlsImage;
    public Image creditsImage;

    /// <summary>
    /// Set when an overlay opens; the first key press afterwards only clears it, and in that frame
    /// Update returns before touching the timer.
    /// </summary>
    bool oneFrame = true;

    // Before Title appears
    bool splashIsDone;
    public Image splashImage;
    public Image blackImage;

    /// <summary>
    /// With the defaults the splash fades in at 2 seconds and starts to fade out at 4, and the
    /// cover fades out at 8, because the timer is reset to 6 when the splash starts.
    /// </summary>
    private float timer = 2.0f;
    public float fadeInAndOutTime = 2.0f;
    public float storyVisibleTime = 2.0f;

    void Start() {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        Conductor[] conductors = FindObjectsOfType<Conductor>();

        foreach(GameObject player in players) {
            Destroy(player, 0f);
        }
        foreach(Conductor conductor in conductors) {
            Destroy(conductor.transform.parent.gameObject, 0f);
        }

        // A duration of zero makes the cover opaque and the splash transparent at once.
        blackImage.CrossFadeAlpha(1, 0, false);
        splashImage.CrossFadeAlpha(0, 0, false);
    }

    void Update() {
        if(controlsActive || creditsActive) {
            if(Input.anyKeyDown) {
                if(oneFrame) {
                    oneFrame = false;
                    return;
                } else {
                    GoBack();
                }
            }
        }

        timer -= Time.deltaTime;
        if (timer <= 0f && !splashIsDone) {
            SplashInAndOut();
            timer = 6.0f;
        }

        // Once the timer has run out again the cover fades out, once: the timer is then put out of
        // reach.
        if(timer <= 0f && splashIsDone) {
            blackImage.CrossFadeAlpha(0, fadeInAndOutTime, false);
            timer = Mathf.Infinity;
        }
    }

    void SplashInAndOut() {
        Invoke("FadeInSplash", 0f);
        Invoke("FadeOutSplash", storyVisibleTime);
    }

    void FadeInSplash() {
        splashImage.CrossFadeAlpha(1, fadeInAndOutTime, false);
        // The EventSystem is switched off so menu buttons can't be used during the splash.
        FindObjectOfType<EventSystem>().enabled = false;
    }

    void FadeOutSplash() {
        // The splash fades out in half the fade time, 1 second with the defaults.
        splashImage.CrossFadeAlpha(0, fadeInAndOutTime/2, false);
        splashIsDone = true;
        FindObjectOfType<EventSystem>().enabled = true;
    }

    public void GoPlayPOne() {
        Application.LoadLevel("InitialLoad-OnePlayer");
    }

    public void GoPlayPTwo() {
        Application.LoadLevel("InitialLoad-TwoPlayer");
    }

    public void GoControls() {
        // Stops navigation input from moving the menu selection behind the overlay.
        GameObject.Find("EventSystem").GetComponent<EventSystem>().sendNavigationEvents = false;
        controlsActive = true;
        oneFrame = true;
        controlsImage.gameObject.SetActive(true);
    }

    public void GoCredits() {
        GameObject.Find("EventSystem").GetComponent<EventSystem>().sendNavigationEvents = false;
        creditsActive = true;
        oneFrame = true;
        creditsImage.gameObject.SetActive(true);
    }

    public void GoBack() {
        GameObject.Find("EventSystem").GetComponent<EventSystem>().sendNavigationEvents = true;
        controlsActive = false;
        creditsActive = false;
        controlsImage.gameObject.SetActive(false);
        creditsImage.gameObject.SetActive(false);
    }

    public void GoTitle() {
        Application.LoadLevel("TitleScreen");
    }

}
