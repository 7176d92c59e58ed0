/*
 * Handles pausing, game over and the choices on the game-over screen. The Pause button toggles the
 * time scale between 0 and 1 and shows or hides a pause canvas. ActivateGameOver shows the
 * game-over canvas only when no player has HP above zero. Continue restores the players and
 * reloads the current level, while GoTitle destroys them and loads the title screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour {

    public AudioClip continueSFX;
    public AudioClip titleSFX;
    public AudioClip pauseSFX;

    GameObject pauseCanvas;
    GameObject gameOverCanvas;
    bool isPausing;


    void Start() {
        pauseCanvas = transform.FindChild("PauseCanvas").gameObject;
        gameOverCanvas = transform.FindChild("GameOverCanvas").gameObject;
    }

    void Update() {
        if(Input.GetButtonDown("Pause")) {
            if(isPausing) {
                // A time scale of 0 stops timers driven by deltaTime, and physics, but Update
                // still runs, so the pause button keeps working.
                Time.timeScale = 1f;
                isPausing = false;
            } else {
                Time.timeScale = 0f;
                isPausing = true;
            }
            pauseCanvas.SetActive(isPausing);
            GetComponent<AudioSource>().PlayOneShot(pauseSFX);
        }
    }

    public void ActivateGameOver() {
        PlayerBase[] players = FindObjectsOfType<PlayerBase>();
        bool allDead = true;
        foreach(PlayerBase player in players) {
            // If no players are found, allDead stays true and the canvas is shown.
            if(player.HP > 0) {
                allDead = false;
            }
        }
        if(allDead) {
            gameOverCanvas.SetActive(true);
        }
    }

    public void Continue() {
        GetComponent<AudioSource>().PlayOneShot(continueSFX);
        ResetPlayers();
        Application.LoadLevel(Application.loadedLevel);
    }

    public void GoTitle() {
        GetComponent<AudioSource>().PlayOneShot(titleSFX);
        DestroyPlayers();
        Application.LoadLevel("TitleScreen");
    }

    void ResetPlayers() {
        PlayerBase[] players = FindObjectsOfType<PlayerBase>();
        foreach(PlayerBase player in players) {
            // Each player comes back with 500 HP, has HalveCoins called on it and is switched to
            // Idle before the level reloads.
            player.HP = 500;
            player.HalveCoins();
            player.Change("Idle");
        }
        gameOverCanvas.SetActive(false);
    }

    void DestroyPlayers() {
        PlayerBase[] players = FindObjectsOfType<PlayerBase>();
        foreach(PlayerBase player in players) {
            Destroy(player.gameObject);
        }
        gameOverCanvas.SetActive(false);
    }

}
