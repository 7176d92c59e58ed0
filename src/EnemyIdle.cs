/*
 * The resting state. It waits a random number of beats while facing the player, then switches to
 * an action from `spaceInvadedActions` if any player is within `personalSpace`, or from `actions`
 * otherwise.
 */
using UnityEngine;

public class EnemyIdle : EnemyState
{
	public int lazinessInBeats = 4;
	public int lazyVarianceInBeats = 2;
	public string[] actions = new string[]{"Approach"};
	public string[] spaceInvadedActions = new string[]{"Attack"};
	public float personalSpace = 1f;

	private int timer;
	private PlayerBase[] players;
	private Vector3 shadowPos;

	void OnEnable () {
		// On the first enable the shadow offset is stored. Every later enable puts the shadow back
		// at that offset.
		if (shadowPos.magnitude == 0)
			shadowPos = transform.FindChild ("Shadow").transform.localPosition;
		transform.FindChild ("Shadow").transform.localPosition = shadowPos;
		// The integer `Random.Range` leaves out its maximum, so 4 ± 2 gives 2 to 5 beats.
		timer = Random.Range (lazinessInBeats - lazyVarianceInBeats, lazinessInBeats + lazyVarianceInBeats);
		// The player list is taken once per enable.
		players = GameObject.FindObjectsOfType<PlayerBase> ();
	}

	void Update () {
		if (Time.timeScale == 0)
			return;
		// Nothing counts down while the game is paused or the enemy is off screen.
		if (! GetComponent<SpriteRenderer> ().isVisible)
		    return;

		FaceOpponent ();

		// Count down and change states!
		if (conductor.isNewBeat())
			timer -= 1;
		if (timer <= 0) {
			foreach (PlayerBase player in players) {
				if (Vector2.Distance (player.transform.position, transform.position) < personalSpace) {
					state.Change(spaceInvadedActions[Random.Range (0, spaceInvadedActions.Length)]);
					return;
				}
			}
			state.Change(actions[Random.Range (0, actions.Length)]);
		}
	}

	void OnDisable () {

	}
}
