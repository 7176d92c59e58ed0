/*
 * Plays a jump. Height follows jumpCurve over elapsed seconds, scaled by jumpHeight. Steering uses
 * the horizontal axis, and an attack button switches to a jump attack. The shadow is pinned at its
 * starting world height. Landing happens once the player falls to the baseline, and the state goes
 * to Idle on the frame after that.
 */
using UnityEngine;

public class PlayerJump : PlayerState {
    public float jumpHeight = 1.0f;
    public AnimationCurve jumpCurve;
    private Vector3 jumpBaseline;
    private Vector3 heightBaseline; //Set jump baseline to not only what it starts on but also to what it continue to rest on in the air (attacks are different)
    private float y;
    public float moveSpeed;
    public AudioClip jumpSFX;
    public AudioClip landSFX;
    private Transform shadow;
    private float shadowHeight;

    void OnEnable() {
        animator.SetBool("Running", false);
        // If the jump completes a combo, the special state takes over and no jump setup is done.
        if(CheckCombo("Jump")) {
            return;
        }
        soundPlayer.PlayOneShot(jumpSFX);
        jumpBaseline = transform.position;
        heightBaseline = transform.position;
        y = 0;
        animator.SetBool("Landed", false);
        animator.SetBool("Jumping", true);
        gameObject.layer = LayerMask.NameToLayer("PlayerJump");
        shadow = transform.FindChild("Shadow");
        shadowHeight = shadow.position.y;
    }

    void Update() {
        if(Input.GetButtonDown("Punch" + player.inputSuffix)) {
            state.Change("JumpPunch");
        } else if(Input.GetButtonDown("Kick" + player.inputSuffix)) {
            state.Change("JumpKick");
        }

        // Landing
        if(animator.GetBool("Landed")) {
            animator.SetBool("Landed", false);
            state.Change("Idle");
            return;
        }

        y += Time.deltaTime;
        // y holds elapsed seconds into the curve. A curve value of 0.5 with jumpHeight 1 places
        // the player 0.5 above the start height.
        transform.position = new Vector3(transform.position.x, heightBaseline.y + (jumpCurve.Evaluate(y) * jumpHeight), transform.position.z);
        shadow.position = new Vector3(shadow.position.x, shadowHeight, shadow.position.z);
        // Landing
        if(transform.position.y <= jumpBaseline.y) {
            transform.position = new Vector3(transform.position.x, jumpBaseline.y, transform.position.z);
            shadow.position = new Vector3(shadow.position.x, shadowHeight, shadow.position.z);
            animator.SetBool("Jumping", false);
            animator.SetBool("Landed", true);
        }
    }

    void FixedUpdate() {
        // Move in jump a little
        float horizontal = Input.GetAxis("Horizontal" + player.inputSuffix) * moveSpeed;
        if(horizontal > 0) {
            transform.rotation = Quaternion.identity;
        } else if(horizontal < 0) {
            transform.rotation = new Quaternion(0, 180, 0, 0);
            // Translate moves in local space, and the 180° turn flips local x. The distance is
            // made positive so the move goes the way the player now faces.
            horizontal = -horizontal;
        }
        transform.Translate(horizontal, 0, 0);
    }

    void OnDisable() {
        gameObject.layer = LayerMask.NameToLayer("Player");
        soundPlayer.PlayOneShot(landSFX);
    }

    //When jumping off some things, should start jump above the start
    public void BaselineBoost(float heightBoost) {
        // Only the y of jumpBaseline is read, so x and z are set to zero here. The shadow height
        // is raised by the same amount.
        jumpBaseline.Set(0f, jumpBaseline.y + heightBoost, 0f);
        shadowHeight += heightBoost;
    }
}
