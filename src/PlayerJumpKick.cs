using UnityEngine;

/// <summary>
/// Jump attack with a kick hitbox that does 50 damage. kbAngle is left at its default.
/// </summary>
public class PlayerJumpKick : PlayerJumpAttack {
    
    void OnEnable() {
        attackType = "Kick";
        animName = "JumpingKick";
        pow = new State.hitStruct {
            x = 0.45f, y = -0.5f, w = 0.95f, h = 1.35f, damage = 50, kb = 2.0f, lifespan = 0.25f
        };
        SetupState();
    }
}
