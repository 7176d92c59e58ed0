using UnityEngine;

/// <summary>
/// Hit reaction: classifies the last hit into one of five types on enable, applies knockback and
/// damage once, then runs per-type logic every physics step.
/// </summary>
public class GetHitState : State {
    public HitStruct lastHit;
    public int damageThreshold = 15; //split states if above this
    public float kbThreshold = 0.5f; //also split if above this
    public int downedThreshold = 25; //also
    private float maxTimer = 10; //Gives a time limit for enemy poses
    private float timer;
    private float baseline;
    private Transform shadow;
    private float shadowHeight;
    private float localShadowHeight;

    private HitTypes hitType;
    enum HitTypes {
        LIGHT,
        HEAVY,
        LIGHTAIR,
        HEAVYAIR,
        DOWNED
    }

    public struct HitStruct {
        public int damage;
        public float kb;
        public float kbAngle;
        public int direction;
    }

    // Neutral things for all hit types
    void OnEnable() {
        ClearPreviousData();
        DetermineHitType();
        body.AddForce(CalcKnockback(), ForceMode2D.Impulse);
        ActivateAnimations();
        // Get the shadow height
        baseline = transform.position.y;
        shadow = transform.FindChild("Shadow");
        shadowHeight = shadow.transform.position.y;
        localShadowHeight = shadow.transform.localPosition.y;

        // Subtract damage
        baseEntity.HP -= lastHit.damage;
        timer = maxTimer;
    }

    private void ClearPreviousData() {
        baseEntity.lastState = "Idle";  // To make sure
        body.velocity = new Vector3(0, 0, 0);
        body.gravityScale = 0;
        body.drag = 5;
        // To keep shadow below enemy
        shadowHeight += 0.05f;
    }

    // Sets hit type, which the rest of the state run use
    protected virtual void DetermineHitType() {
        // If knocked up in the air or already in air
        if(lastHit.kbAngle != 0) {
            // Determine air hit type by damage thresholds
            if(lastHit.damage > damageThreshold || lastHit.damage > baseEntity.HP) {
                hitType = HitTypes.HEAVYAIR;
            } else {
                hitType = HitTypes.LIGHTAIR;
            }

            // Enable gravity etc. to elapse kb effect
            body.gravityScale = 5;
            body.drag = 0;

            // Change physics layer to avoid collision
            gameObject.layer = LayerMask.NameToLayer("PlayerJump");
        }
        // Check if on the ground
        else {
            // This is checked first, to save on future activation between states
            // downed > heavy > light
            if(lastHit.damage > downedThreshold || lastHit.damage > baseEntity.HP) {
                hitType = HitTypes.DOWNED;
            }
            // Or if damage over threshold or knockback over threshold
            else if((lastHit.damage > damageThreshold) || (lastHit.kb > kbThreshold) || (-lastHit.kb > kbThreshold)) {
                hitType = HitTypes.HEAVY;
            }
            // Otherwise all differences are the same
            else {
                hitType = HitTypes.LIGHT;
            }
        }
    }

    // Sets appropriate animations
    protected virtual void ActivateAnimations() {
        if(hitType == HitTypes.LIGHT) {
            animator.SetBool("HitLight", true);
        } else if(hitType == HitTypes.HEAVY) {
            animator.SetBool("HitHeavy", true);
        } else if(hitType == HitTypes.LIGHTAIR) {
            animator.SetBool("HitLightAir", true);
        } else if(hitType == HitTypes.HEAVYAIR) {
            animator.SetBool("HitHeavyAir", true);
        } else if(hitType == HitTypes.DOWNED) {
            animator.SetBool("HitDowned", true);
        }
    }

    // Fixed since more physics stuff is being interpolated
    void FixedUpdate() {
        if(hitType == HitTypes.LIGHT) {
            Light();
        } else if(hitType == HitTypes.HEAVY) {
            Heavy();
        } else if(hitType == HitTypes.LIGHTAIR) {
            LightAir();
        } else if(hitType == HitTypes.HEAVYAIR) {
            HeavyAir();
        } else if(hitType == HitTypes.DOWNED) {
            Downed();
        }
    }

    void Update() {
        shadow.position = new Vector3(shadow.position.x, shadowHeight, shadow.position.z);
        if(baseEntity.HP <= 0 && state.currentState != "Die") {
            state.Change("Die");
        }
        // Caps every hit pose at maxTimer seconds before forcing Idle.
        timer -= Time.deltaTime;
        if(timer < 0) {
            state.Change("Idle");
        }
    }

    // Small hit poses that return to idle
    void Light() {
        state.nextState = "Idle";
    }

    // Larger poses that return to idle once active anim is finished
    // And motion slows to slow threshold
    void Heavy() {
        // 0.2 is the speed under which the pushed body counts as settled.
        if(body.velocity.magnitude <= 0.2) {
            // If animation is over add a little lag
            if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f) {
                state.Change("Idle");
            }
        }
    }

    // Swaps to downed when grounded
    void LightAir() {
        Air("HitLightAir", "HitLanded");
    }

    // Swaps to downed when grounded
    void HeavyAir() {
        Air("HitHeavyAir", "HitDowned");
    }

    // Air generic checks, swapping the air animation for the ground one on landing
    void Air(string airAnim, string groundAnim) {
        Vector3 position = transform.position;
        // Landing on the baseline turns an air hit into DOWNED, so its Downed logic runs from the
        // next physics step.
        if(position.y < baseline) {
            transform.position = new Vector3(transform.position.x, baseline, transform.position.z);
            shadow.transform.localPosition = new Vector3(shadow.transform.localPosition.x, localShadowHeight, shadow.transform.localPosition.z);
            animator.SetBool(airAnim, false);
            animator.SetBool(groundAnim, true);
            hitType = HitTypes.DOWNED;
            body.gravityScale = 0;
            body.velocity = new Vector2(body.velocity.x, 0);
            body.drag = 5;

            //Return to enemy layer
            gameObject.layer = LayerMask.NameToLayer("Entities");
        }
    }

    // Waits for completion of ground anim before returning to idle
    protected virtual void Downed() {
        // Needs the body to be fully still; drag 5 with no gravity brings velocity to exactly zero
        // eventually.
        if(body.velocity.magnitude == 0) {
            animator.SetBool("HitDowned", false);
            animator.SetBool("HitLanded", false);
            state.nextState = "Idle";
        }
    }

    // Used to calculate angle # trigonometry
    private Vector2 CalcKnockback() {
        float radAngle = Mathf.Deg2Rad * lastHit.kbAngle;
        Vector2 force = new Vector2(Mathf.Cos(radAngle), Mathf.Sin(radAngle));
        force *= lastHit.kb;
        // The vertical part is always made upward, so angles below zero still launch into the air.
        force.Set(force.x, Mathf.Abs(force.y)); //Invert the value for upward force
        return force;
    }

    /// <summary>
    /// Resets every hit parameter and the layer so no pose or collision setting leaks into the next
    /// state.
    /// </summary>
    protected void OnDisable() {
        ClearPreviousData();
        // Make sure physics layer is back to normal
        gameObject.layer = LayerMask.NameToLayer("Entities");
        shadow.transform.localPosition = new Vector3(shadow.transform.localPosition.x, localShadowHeight, shadow.transform.localPosition.z);

        // Turn off all animations making sure to return all parameters to 
        // default values
        animator.SetBool("HitLight", false);
        animator.SetBool("HitHeavy", false);
        animator.SetBool("HitLightAir", false);
        animator.SetBool("HitHeavyAir", false);
        animator.SetBool("HitDowned", false);
        animator.SetBool("HitLanded", false);
        animator.SetBool("HitGetUp", false);
    }
}
