/*
 * Shows the tutorial lines one at a time, each for textShowTimer seconds, and shows a control
 * picture during some of them. On three lines it waits until the players' combined uppercut count
 * reaches 1, 2 and then 3. After the last line it loads the first level. A blinking skip prompt is
 * shown, and the ReviveP1 button also loads the level, except while state is 7.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

    public Text tutorialText;
    /// <summary>
    /// Starts at zero, so the first line is shown on the first frame.
    /// </summary>
    float tutorialTimer;
    /// <summary>
    /// Index of the next line to show; showing line n sets it to n + 1.
    /// </summary>
    int state;
    public Image controlImage;
    string[] textToDisplay = {
        "... ... ... ... ...",
        "Hello, young Javi. We meet again.",
        "I'm the Great Spirit of all stolen\nsunglasses.",         //02
        "I'm here to guide you\nto get your babies back.",
        "If you still don't know what to do,",
        "you probably didn't see the\ncontrol layout on Title Screen.",
        "Don't worry. I'll show you again,\nyou lazypants...",
        "Don't worry. I'll show you again,\nyou lazypants...",
        "Hope it sticks somewhere in\nyour brain.",
        "But those normal attacks aren't enough\nto beat the Boss.",
        "Since he's so cool right now.\nYou'll have to be cooler.",
        "And I guarantee nothing is cooler\nthan Rhythm Combo!",
        "Today we're gonna try to do\nthe Uppercut.",
        "However, before doing that, you must\nfirst see the sign.",
        "And by the sign, I literally mean\nthe billboard behind you...",
        "'Punch', 'Punch', 'Punch', and 'Jump'.\nRemember that.",
        "Now you have to press each button\naccording to the beat.",
        "'Hey! What can I find the beat?'\nYou might say.",
        "The beat is in your heart, of course.",
        "You can also listen to the music\nor watch the beatbox on the screen\nblinking.",
        "Let's try it. Remember 'Punch', \n'Punch', 'Punch', 'Jump' \nto the beat.",
        "Cool! Let's try one more time.\n'Punch', 'Punch', 'Punch', 'Jump'.",
        "Cool! Cool!\nLet's try one last time.",
        "Cool! Cool! Cool!\nYou're back on track already.",
        "You can find how to do \nmore Rhythm Combos in Pause Menu.",
        "Try to press 'Start' button\nor 'P' on the keyboard",
        "OK, then.\nI think you're ready right now.\nGet back those sunglasses\nfrom the Boss!",
    };

    public Text skipText;
    float blinkTimer;

    float textShowTimer = 4.0f;
    public float blinkSpeed = 0.2f;

    PlayerBase[] players;

    void Start () {
        blinkTimer = blinkSpeed;
        players = GameObject.FindObjectsOfType<PlayerBase>();
    }

    void Update () {
        // The count is summed again each frame over every player found at start, so with two
        // players either player's uppercuts count.
        int uppercutCounter = 0;
        foreach(PlayerBase player in players) {
            uppercutCounter += player.uppercutCounter;
        }

        tutorialTimer -= Time.deltaTime;
        // States 21 to 23 wait for 1, 2 and 3 total uppercuts; the timer stays at or below zero, so
        // the check repeats every frame until met, while the skip text blinks and skipping works.
        if(tutorialTimer <= 0f && !(state == 21 && uppercutCounter < 1 || state == 22 && uppercutCounter < 2 || state == 23 && uppercutCounter < 3)) {
            tutorialText.text = textToDisplay[state];
            tutorialTimer = textShowTimer;
            state++;
            if(state == 6) {
                controlImage.gameObject.SetActive(true);
            }
            if(state == 9) {
                controlImage.gameObject.SetActive(false);
            }

            // The array holds 27 lines, so the level load is requested in the same frame that the
            // last line, index 26, is set.
            if (state == 27) {
                Application.LoadLevel("Level01-1");
            }
        }

        blinkTimer -= Time.deltaTime;
        if(blinkTimer < 0f) {
            skipText.enabled = !skipText.enabled;
            blinkTimer = blinkSpeed;
        }

        if(state != 7 && Input.GetButtonDown("ReviveP1")) {
            Application.LoadLevel("Level01-1");
        }
    }

}
