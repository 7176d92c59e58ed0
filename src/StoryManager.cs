/*
 * Plays a slideshow of story images, each fading in, holding and fading out, and then loads
 * nextScene. Players and the conductors' parent objects found at start are hidden during the story
 * and reactivated before leaving; they can also be destroyed. A skip prompt appears after ten
 * seconds and blinks, and ReviveP1 leaves the story at any time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour {

    public string nextScene;

    public Image[] storyImage;
    public Text skipText;

    float blinkTimer;

    /// <summary>
    /// Index of the image being shown; -1 before the first.
    /// </summary>
    private int state = -1;  // switches through pictures
    public float fadeInTime = 2.0f;
    public float storyVisibleTime = 4.0f;
    public float fadeOutTime = 2.0f;
    /// <summary>
    /// The first image starts after one second; after that each slot lasts fadeInTime +
    /// storyVisibleTime + fadeOutTime, 8 seconds with the defaults.
    /// </summary>
    private float timer = 1.0f;
    public float blinkSpeed = 0.8f;

    private float textAppearTimer = 10f;

    private PlayerBase[] players;
    private Conductor[] conductors;
    public bool deletePersistentGameObjects;

    void Start() {
        foreach(Image i in storyImage) {
            // A duration of zero makes every image transparent at once.
            i.CrossFadeAlpha(0, 0, false);
        }
        skipText.text = string.Empty;
        blinkTimer = blinkSpeed;

        players = GameObject.FindObjectsOfType<PlayerBase>();
        conductors = FindObjectsOfType<Conductor>();
        TogglePersistentGameObjects(false);
    }

    void TogglePersistentGameObjects(bool toggle) {
        foreach(PlayerBase player in players) {
            player.gameObject.SetActive(toggle);
        }
        foreach(Conductor conductor in conductors) {
            conductor.transform.parent.gameObject.SetActive(toggle);
        }
    }

    void DeletePersistentGameObjects() {
        foreach(PlayerBase player in players) {
            Destroy(player.gameObject);
        }
        foreach(Conductor conductor in conductors) {
            Destroy(conductor.transform.parent.gameObject);
        }
    }

    void Update() {
        timer -= Time.deltaTime;
        textAppearTimer -= Time.deltaTime;
        if(timer <= 0f) {
            NextState();
            timer = fadeInTime + storyVisibleTime + fadeOutTime;
        }

        if (textAppearTimer <= 0f) {
            skipText.text = "Press 'B' button or ';' on keyboard to skip";
        }

        blinkTimer -= Time.deltaTime;
        if (blinkTimer < 0f) {
            skipText.enabled = !skipText.enabled;
            blinkTimer = blinkSpeed;
        }

        if (Input.GetButtonDown("ReviveP1")) {
            GoTitle();
        }
    }

    void NextState() {
        // Once the last image's slot has ended, the scene is left instead of advancing: with three
        // images, reaching state 2 leads to GoTitle.
        if (state >= storyImage.Length - 1) {
            GoTitle();
            return;
        }

        state++;
        // FadeIn and FadeOut read state when they run; with the defaults the fade-out starts 6
        // seconds into the 8-second slot, before state changes again.
        Invoke("FadeIn", 0f);
        Invoke("FadeOut", fadeInTime + storyVisibleTime);
    }

    void FadeIn() {
        storyImage[state].CrossFadeAlpha(1, fadeInTime, false);
    }

    void FadeOut() {
        storyImage[state].CrossFadeAlpha(0, fadeOutTime, false);
    }

    public void GoTitle() {
        // Objects are reactivated first, so those that are not deleted carry on into the next
        // scene.
        TogglePersistentGameObjects(true);
        if(deletePersistentGameObjects) {
            DeletePersistentGameObjects();
        }
        Application.LoadLevel(nextScene);
    }

}
