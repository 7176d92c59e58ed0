using UnityEngine;

/// <summary>
/// Base for air attacks: the player dives diagonally until reaching shadowOffset above the shadow,
/// then waits landingLag beats before returning to idle.
/// </summary>
public class PlayerJumpAttack : PlayerState {
    private Transform shadow;
    private float shadowHeight;
    private float shadowOffset = 1.25f;
    private int landingTimer;
    public int landingLag = 2;
    public float speed = 0.25f;
    private float particlePosX = 2, particlePosY = -0.4f;
    public AudioClip[] hitSFX;
    public AudioClip[] missSFX;
    public AudioClip landSFX;
    public GameObject[] attackParticleText;
    private GameObject particleObject;
    private Conductor conductor;
    protected string attackType;
    protected string animName;
    //Attack references
    public hitStruct pow = new hitStruct {
        x = 0.78f, y = -0.45f, w = 1.0f, h = 1.25f, damage = 20, kb = 1.5f, kbAngle = 30f, lifespan = 0.25f
    };

    // Setup the state by referencing the above these attacking jump states
    protected void SetupState() {
        // A completed combo takes over, so none of the attack setup below runs.
        if(CheckCombo(attackType)) {
            return;
        }
        soundPlayer.clip = missSFX[Random.Range(0, missSFX.Length)];
        soundPlayer.Play();

        // Set up animations
        animator.SetBool("Jumping", false);
        animator.SetBool(animName, true);
        animator.SetBool("Landed", false);

        // Add shadow, old shadow height, and helper landingTimer vars
        shadow = transform.FindChild("Shadow");
        shadowHeight = shadow.position.y;
        landingTimer = landingLag;

        // Setup the attack itself
        float heightDifference = transform.position.y - shadowHeight - shadowOffset;
        // Frames to fall at speed units per frame, divided by 60 for seconds at 60 fps: 3 units at
        // 0.25 gives 12 frames, 0.2 seconds, used as the hitbox lifespan.
        float estShadowHit = (heightDifference / speed) / 60; // Split this out to make it readable
                                                              // Just trust that it works

        Hit(pow.x, pow.y, pow.w, pow.h, pow.damage, pow.kb, pow.kbAngle, estShadowHit);

        // Grab conductor to time landing
        conductor = GameObject.FindObjectOfType<Conductor>();

        // Change physics layer to avoid collision
        gameObject.layer = LayerMask.NameToLayer("PlayerJump");
        state.nextState = "Idle";
    }

    void Update() {
        Vector3 position = transform.position;
        // Moves trajectory
        if(position.y > shadowHeight + shadowOffset && !animator.GetBool("Landed")) {
            // Moves speed units per frame, so dive speed depends on frame rate, matching the 60
            // fps estimate above.
            transform.Translate(new Vector3(speed, -speed, 0f));
            shadow.position = new Vector3(shadow.position.x, shadowHeight, shadow.position.z);
        }
        //Used to allow for players to jump at the wrong time (getting good value for coyote time)
        else if(animator.GetBool("Landed")) {
            // Landing lag is counted in beats, not seconds.
            if(conductor.isNewBeat()) {
                landingTimer--;
            }
            if(landingTimer <= 0) {
                animator.SetBool("Landed", false);
                state.Change("Idle");
                return;
            }
        }
        //First landing frame
        else {
            animator.SetBool(animName, false);
            animator.SetBool("Landed", true);
            gameObject.layer = LayerMask.NameToLayer("Player");
            soundPlayer.PlayOneShot(landSFX);
            // Snaps onto the landing point above the shadow so the dive cannot end below it.
            transform.position = new Vector3(shadow.position.x, shadowHeight + shadowOffset, shadow.position.z);
            shadow.position = new Vector3(shadow.position.x, shadowHeight, shadow.position.z);
        }
    }

    void OnDisable() {
        animator.SetBool(animName, false);
        animator.SetBool("Landed", false);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == "Enemy" && this.enabled) {
            soundPlayer.Stop();
            soundPlayer.clip = hitSFX[Random.Range(0, hitSFX.Length)];
            soundPlayer.Play();
            AttackParticle();
        }
    }

    private void AttackParticle() {
        particleObject = Instantiate(attackParticleText[Random.Range(0, attackParticleText.Length)], transform.position, Quaternion.identity);
        particleObject.transform.Translate(particlePosX * player.Direction(), particlePosY, 0);
    }
}
