/*
 * Runs the player's death sequence. It starts the death animation, attaches a spirit object and
 * stops the follow camera. After half the game-over delay it shows a revival button, and after the
 * full delay it opens the game-over UI. Leaving the state undoes these steps.
 */
using UnityEngine;

public class PlayerDie : PlayerState {
    public GameObject spirit;
    public GameObject revivalButton;
    private float spiritPosX = -0.45f, spiritPosY = -0.45f;
    private float gameOverDelay = 5f;

    void OnEnable() {
        // If "Dead" is already set, the sequence has started, so re-entering does nothing.
        if(animator.GetBool("Dead")) {
            return;
        }
        animator.SetBool("Dead", true);
        //Spirit memeing
        GameObject s = Instantiate(spirit, transform.position, Quaternion.identity);
        // The spirit's x offset is multiplied by player.Direction() before it is parented to the
        // player.
        s.transform.Translate(spiritPosX * player.Direction(), spiritPosY, 0);
        s.transform.SetParent(transform);
        //Stop camera for visuals
        GetComponent<FollowCam>().enabled = false;
        // With a 5 s delay, the button appears at 2.5 s and the game-over UI at 5 s.
        Invoke("SpawnRevivalButton", gameOverDelay / 2);
        Invoke("GameOverUI", gameOverDelay);
    }

    private void GameOverUI() {
        GameObject.FindObjectOfType<UIManager>().ActivateGameOver();
    }

    private void SpawnRevivalButton() {
        GameObject r = Instantiate(revivalButton);
        r.transform.parent = transform;
        r.transform.localPosition = new Vector3(0, 0, 0);
        // The highest sorting order draws the button above every other sprite in its sorting
        // layer.
        r.GetComponent<SpriteRenderer>().sortingOrder = int.MaxValue;
    }

    void OnDisable() {
        // Leaving before the revival button has spawned cancels it and the game over check.
        CancelInvoke();
        if(transform.FindChild("ReviveButton(Clone)") != null)
            Destroy(transform.FindChild("ReviveButton(Clone)").gameObject);
        // Turns the collider and camera back on and clears "Dead", so a later death can run the
        // full sequence again.
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<FollowCam>().enabled = true;
        animator.SetBool("Dead", false);
    }
}
