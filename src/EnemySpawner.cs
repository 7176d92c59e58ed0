/*
 * Spawns `numberOfEnemies` copies of a prefab at this position: the first after
 * `spawnInitialDelay`, then one every `spawnRate` seconds.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
	public EnemyBase enemyPrefabToSpawn;
	public int numberOfEnemies = 1;
	public float spawnRate;
	public float spawnInitialDelay;
	public bool onlySpawnOffscreen;

	private float timer;
	private int numSpawned;
	private SpriteRenderer sprRenderer;

	// Use this for initialization
	void Start ()
	{
		timer = 0;
		numSpawned = 0;
		if (!enemyPrefabToSpawn) {
			// `Destroy` waits until the end of the frame, so the rest of `Start` still runs.
			Destroy(gameObject);
		}
		sprRenderer = GetComponent<SpriteRenderer> ();
		// This hides the marker sprite but keeps the renderer, because `onlySpawnOffscreen` reads
		// its `isVisible`.
		sprRenderer.sprite = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Time does not build up while visible, so the whole schedule is paused.
		if (onlySpawnOffscreen && sprRenderer.isVisible)
			return;

		timer += Time.deltaTime;
		// With a delay of 2 and a rate of 3, spawns happen once time passes 2, 5 and 8 s.
		if (timer > spawnInitialDelay && timer > (spawnInitialDelay + (spawnRate * numSpawned)) && numSpawned < numberOfEnemies ) {
			numSpawned += 1;
			Instantiate(enemyPrefabToSpawn, transform.position, Quaternion.identity);
		}
	}

	public bool IsDone () {
		if (numSpawned == numberOfEnemies)
			return true;
		return false;
	}
}
