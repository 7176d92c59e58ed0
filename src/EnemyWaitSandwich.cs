using UnityEngine;

/// <summary>
/// Runs a wait of waitBeforeInBeats beats, then SandwichAction every frame until it returns true,
/// then waitAfterInBeats beats, then changes to a random entry of nextStates.
/// </summary>
public class EnemyWaitSandwich : EnemyState {
    // This is for when an enemy is in some attack phase but should wait for a little
    // before and / or after that phase has happened.  The idea is that during the
    // 'SandwichAction' function does the thing, and FireBefore and FireAfter do an action 
    // (if any) before and after it.
    public int waitBeforeInBeats = 1;
    public int waitAfterInBeats = 1;
    // We only want these to fire once
    private bool shouldFireBefore = true;
    private bool shouldFireAfter = true;
    // The states this sandwich state can go to next
    public string[] nextStates = new string[] { "Idle" };
    //Mostly gettin a reference to next nearest player
    protected GameObject nearestPlayer;
    private int timerBefore = 0;
    private int timerAfter = 0;
    private bool actionComplete = false;
    private Vector3 lastPos;

    /// <summary>
    /// Must be called when the state is entered; the timers and fire-once flags are never reset
    /// anywhere else.
    /// </summary>
    protected void CleanUpSandwich() {
        nearestPlayer = NearestPlayer();
        timerBefore = waitBeforeInBeats;
        timerAfter = waitAfterInBeats;
        actionComplete = false;
        shouldFireBefore = true;
        shouldFireAfter = true;
    }

    void Update() {
        // Bail if paused
        if(Time.timeScale == 0) {
            return;
        }

        // Read once per frame so every branch below sees the same beat flag.
        bool isBeat = conductor.isNewBeat();
        if(actionComplete && shouldFireAfter) {
            shouldFireAfter = false;
            FireAfter();
        }

        if(timerBefore <= 0 && shouldFireBefore) {
            shouldFireBefore = false;
            FireBefore();
        }

        // Only one branch runs per frame, so the state change happens on the frame after the
        // after-timer reaches zero.
        if(timerBefore > 0 && isBeat) {
            timerBefore--;
        } else if(timerAfter > 0 && actionComplete && isBeat) {
            timerAfter--;
        } else if(timerAfter <= 0 && actionComplete) {
            // state is looked up here; OnCollisionEnter2D uses it too, so a collision before the
            // first state change reaches a field this class has not set.
            state = GetComponent<BaseEntity>();
            state.Change(nextStates[Random.Range(0, nextStates.Length)]);
        } else if(timerBefore <= 0 && !actionComplete) {
            actionComplete = SandwichAction();
        }
    }

    //To override
    protected virtual bool SandwichAction() {
        return true;
    }
    protected virtual void FireBefore() {
    }
    protected virtual void FireAfter() {
    }

    void OnCollisionEnter2D(Collision2D c) {
        if(enemy.currentState == "Die")
            return;
        if(c.gameObject.tag == "Enemy" && state.currentState != "MakeSpace") {
            state.Change("MakeSpace");
        }
    }
    /// <summary>
    /// True when the object moved less than a quarter of speed since the last call, which lets
    /// callers detect being stuck; lastPos only updates while it is moving.
    /// </summary>
    protected bool SafetyCheck(float speed) {
        if(Vector3.Distance(lastPos, transform.position) < speed / 4) {
            return true;
        }
        lastPos = transform.position;
        return false;
    }
}
