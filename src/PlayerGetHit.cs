/*
 * Replaces the downed step for players, so a player can press a button to get back up.
 */
using UnityEngine;

public class PlayerGetHit : GetHitState {
    public float wiggle = 0.05f;
    private float wiggleReduction = 0.9f;

    protected override void Downed() {
        // Cleared on every call so the run animation cannot play while the player is downed.
        animator.SetBool("Running", false);
        if(body.velocity.magnitude == 0) {
            animator.SetBool("HitDowned", false);
            animator.SetBool("HitLanded", false);
            state.nextState = "Idle";

            // Wiggle AKA get up
            if(baseEntity.HP > 0) {
                // Any of the three attack or jump buttons, with this player's input suffix,
                // counts. The get-up only happens while HP is above zero.
                string[] buttons = { "Punch", "Kick", "Jump" };
                foreach(string button in buttons) {
                    if(Input.GetButtonDown(button + GetComponent<PlayerBase>().inputSuffix)) {
                        // Get up if landed otherwise wiggle in air
                        if(body.velocity.magnitude == 0) {
                            animator.SetBool("HitGetUp", true);
                        } else {
                            transform.Translate(Random.Range(-wiggle, wiggle), 0, 0);
                            body.velocity *= wiggleReduction;
                        }
                    }
                }
            }
        }
    }
}
