/*
 * Handles the idle state, and enemy states route button presses from here. Revive has the highest
 * priority, then Jump, Punch, Kick, then movement. Movement starts a run or a walk depending on
 * the Run button. A low-health line is spoken once each time HP drops below the threshold.
 */
using UnityEngine;

public class PlayerIdle : PlayerState {
    public int lowHealthAt = 100;
    private bool lowHealth = false;
    private Vector3 shadowPos;

    void OnEnable() {
        animator.SetFloat("WalkingSpeed", 0);
        animator.SetBool("Running", false);
        // A zero vector means the shadow's resting local position has not been saved yet. The
        // first entry records it, and every entry restores it.
        if(shadowPos.magnitude == 0) {
            shadowPos = transform.FindChild("Shadow").transform.localPosition;
        }
        transform.FindChild("Shadow").transform.localPosition = shadowPos;
        // Runs the input check on the entering frame, so a press on that frame is not missed.
        Update();
    }

    void Update() {
        // HP exactly at lowHealthAt neither triggers the warning nor re-arms it.
        if(player.HP < lowHealthAt && !lowHealth) {
            LowHealthWarning();
        }
        if(player.HP > lowHealthAt) {
            lowHealth = false;
        }
        // Handle any player controls here
        if(Input.GetButtonDown("Revive" + player.inputSuffix) && RevivalCheck()) {
            state.Change("Revive");
            return;
        }
        float h = Input.GetAxis("Horizontal" + player.inputSuffix);
        float v = Input.GetAxis("Vertical" + player.inputSuffix);
        if(Input.GetButtonDown("Jump" + player.inputSuffix)) {
            state.Change("Jump");
            return;
        } else if(Input.GetButtonDown("Punch" + player.inputSuffix)) { 
            state.Change("Punch");
            return;
        } else if(Input.GetButtonDown("Kick" + player.inputSuffix)) { 
            state.Change("Kick");
            return;
        } else if(h != 0 || v != 0) {
            if(Input.GetButton("Run" + player.inputSuffix)) {
                state.Change("Run");
            } else {
                state.Change("Walk");
            }
        }

        // Analog checks, must do these to catch the edge of movement taps
        if(DoubleTapAnalogCheck()) {
            state.Change("Run");
        }
    }

    bool DoubleTapAnalogCheck() {
        string[] axes = new string[] { "Horizontal", "Vertical" };
        foreach(string axis in axes) {
            if(Input.GetAxis(axis + player.inputSuffix) != 0) {
                // No double tap first time presses
                if(player.tapTimer > 0) {
                    return true;
                }
                // Any non-zero axis reading restarts the 0.25 second window; a reading in a later
                // frame while it is still open counts as a double tap and starts a run.
                player.tapTimer = 0.25f;
                break;
            }
        }
        return false;
    }

    private void LowHealthWarning() {
        lowHealth = true;
        string[] warnings = new string[]{
            "I'm feeling pretty beat.",
            "I wanna nap like Robin.",
            "I'm running out of juice.",
            "Watch out, I can't many more hits.",
            "I'm losing all my cool.",
            "I need kool-aid."
        };
        SpeechBubble.Speak(gameObject, warnings[Random.Range(0, warnings.Length)]);
    }
}
