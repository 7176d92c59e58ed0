/*
 * Run state. It holds the Running animator flag while there is input and clears it when movement
 * stops. Entering it adds "Run" to the player's combo. Jump, punch and kick presses lead to Jump,
 * RunningPunch and RunningKick.
 */
using UnityEngine;

public class PlayerRun : PlayerMove {

    public override void setAnimation(float movement)
    {
            animator.SetBool("Running", true);
    }

    public override void endAnimation()
    {
                animator.SetBool("Running", false);
    }
    void OnEnable () {
		if(CheckCombo ("Run"))
			return;
	}

	void Update() {
		// When several buttons go down in one frame, jump wins over punch, and punch wins over
		// kick.
		if(Input.GetButtonDown("Jump"+player.inputSuffix)) {
			state.Change("Jump");
		} else if(Input.GetButtonDown("Punch"+player.inputSuffix)) {
			state.Change("RunningPunch");
		} else if(Input.GetButtonDown("Kick"+player.inputSuffix)) {
			state.Change("RunningKick");
		}
	}
}
