/*
 * Walk state. It drives WalkingSpeed with the larger axis magnitude. Presses switch to Jump, to
 * Revive when a downed partner is near, to Punch or to Kick.
 */
using UnityEngine;

public class PlayerWalk : PlayerMove {
   

    public override void setAnimation(float movement)
    {
        animator.SetFloat("WalkingSpeed", movement);
    }

    void Update() {
		if(Input.GetButtonDown("Jump"+player.inputSuffix)) {
			state.Change("Jump");
		} else if(Input.GetButtonDown("Revive"+player.inputSuffix)) {
			if(RevivalCheck()) {
				state.Change("Revive");

				return;
			}
		} else if(Input.GetButtonDown("Punch"+player.inputSuffix)) {
			state.Change("Punch");
		} else if(Input.GetButtonDown("Kick"+player.inputSuffix)) {
			state.Change("Kick");
		}
	}
}
