/*
 * Sends the player to another scene after they have stood in this trigger for `delay` seconds.
 * When `killEnemiesToProgress` is set, the countdown waits until every `EnemyBase` is in "Die" and
 * every `EnemySpawner` reports `IsDone`. Before loading, it hands `DestID` to the
 * `SpawnController`.
 */
using UnityEngine;

public class AreaChange : MonoBehaviour
{
	public int ID;
	public int DestID;
	public string Destination = string.Empty;
	public enum Direction {RIGHT,LEFT,DOWN,UP};
	public Direction dir;
	public float delay = 1f;
	public bool killEnemiesToProgress;
	private bool allClear;
	private float timer;

	// Use this for initialization
	void Start ()
	{
		// The countdown is never reset, so leaving the trigger and coming back resumes from where
		// it stopped.
		timer = delay;
		if (! killEnemiesToProgress)
			allClear = true;
	}

	void OnTriggerStay2D (Collider2D c) {
		if (c.gameObject.tag == "Player") {
			if (allClear) {
				timer -= Time.deltaTime;
				if (timer < 0) {
					ChangeScene();
				}
			}

			// This runs after the timer check, so a new all-clear result only affects the
			// countdown on the next physics step.
			if (killEnemiesToProgress) {
				EnemyBase[] enemies = GameObject.FindObjectsOfType<EnemyBase>();
				allClear = true;
				foreach (EnemyBase e in enemies) {
					if (e.currentState != "Die")
						allClear = false;
				}

				EnemySpawner[] spawners = GameObject.FindObjectsOfType<EnemySpawner>();
				foreach (EnemySpawner s in spawners) {
					if (! s.IsDone())
						allClear = false;
				}
			}
		}
	}

	void ChangeScene(){
		// This is written before the load, so the value is in place for whatever reads `exitID` in
		// the next scene.
		GameObject.FindObjectOfType<SpawnController>().exitID = DestID;
		Application.LoadLevel(Destination);
	}
}
