/*
 * Shows the "DontGo" sign until every enemy and spawner found at `Start` is cleared. It then turns
 * on the allowed direction signs, which blink on each beat with a sound every other beat.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillToProceed : MonoBehaviour
{
	private AudioSource audioSource;
	private Conductor conductor;
	private bool beatToggle = true;
	private bool allClear;

	private EnemyBase[] enemies;
	private EnemySpawner[] spawners;

	public bool canGoLeft;
	public bool canGoRight;
	public bool canGoDown;



	// Use this for initialization
	void Start ()
	{
		// These lists are taken once. Enemies created later are not checked here.
		enemies = GameObject.FindObjectsOfType<EnemyBase> ();
		spawners = GameObject.FindObjectsOfType<EnemySpawner> ();
		conductor = GameObject.FindObjectOfType<Conductor> ();
		audioSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		// This uses the clear result from the previous frame.
		if (allClear) {
			if (conductor.isNewBeat ()) {
				// The toggle turns each beat, so the sound and the visible arrows fall on beats 1,
				// 3, 5 and so on.
				if (beatToggle)
					audioSource.Play();

				if (canGoLeft) {
					Image goLeft = transform.FindChild ("GoLeft").GetComponent<Image> ();
					goLeft.enabled = beatToggle;
				}

				if (canGoRight) {
					Image goRight = transform.FindChild ("GoRight").GetComponent<Image> ();
					goRight.enabled = beatToggle;
				}

				if (canGoDown) {
					Image goDown = transform.FindChild ("GoDown").GetComponent<Image> ();
					goDown.enabled = beatToggle;
				}
				beatToggle = !beatToggle;
			}
		}
		// Check for kills
		allClear = true;
		foreach (EnemyBase e in enemies) {
			if (e.currentState != "Die")
				allClear = false;
		}

		foreach (EnemySpawner s in spawners) {
			if (! s.IsDone())
				allClear = false;
		}

		if (allClear) {
			AllClearSwitch();
		}
	}

	void AllClearSwitch () {
		transform.FindChild ("DontGo").gameObject.SetActive (false);
		
		if (canGoLeft) {
			transform.FindChild ("GoLeft").gameObject.SetActive (true);
		}
		
		if (canGoRight) {
			transform.FindChild ("GoRight").gameObject.SetActive (true);
		}
	
		if (canGoDown) {
			transform.FindChild ("GoDown").gameObject.SetActive (true);
		}
	}
}
