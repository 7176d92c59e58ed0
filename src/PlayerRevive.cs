using UnityEngine;

/// <summary>
/// Mash the revive button near a downed partner; each press resets a 1 second timeout and 40
/// presses restore them.
/// </summary>
public class PlayerRevive : PlayerState {

	public AudioClip reviveSFX;

	float timer;
	float revivalButtonExpires = 1f;
    public int revivalMashTarget = 40;

    int revivalCounter;

    PlayerBase partner;

	void OnEnable () {

        animator.SetBool("Landed", true);
        timer = revivalButtonExpires;
		revivalCounter = 0;

        partner = OtherPlayer();

        // The partner's revive prompt is animated only while this state runs, once it has spawned.
        if(partner.transform.FindChild("ReviveButton(Clone)") != null)
            partner.transform.FindChild("ReviveButton(Clone)").GetComponent<Animator>().enabled = true;
	}

	void Update () {

		timer -= Time.deltaTime;

		if(Input.GetButtonDown("Revive"+player.inputSuffix)) {
			timer = revivalButtonExpires;
			revivalCounter++;
			
			soundPlayer.clip = reviveSFX;
			soundPlayer.Play();
		}
			
		// Letting the timer run out abandons the revive; leaving stops the prompt (OnDisable).
		if(timer < 0) {
			state.Change("Idle");
		}

		if(revivalCounter >= revivalMashTarget ) {
            // The partner comes back with this player's maximum HP and loses half their coins.
            partner.HP = player.maxHP;
            partner.HalveCoins();

            partner.Change("Idle");
			state.Change("Idle");
		}
	}
	
	void OnDisable () {
        animator.SetBool("Landed", false);
        if(partner.transform.FindChild("ReviveButton(Clone)") != null)
            partner.transform.FindChild("ReviveButton(Clone)").GetComponent<Animator>().enabled = false;
    }
}
