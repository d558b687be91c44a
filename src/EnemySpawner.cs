/*
 * Spawns enemies in batches sized by the current level in LevelManager, at tagged enemy spawn
 * points. An enemy that has a navMove gets its own copy of the first path prefab. Awake reads the
 * counts and takes the first batch out of the total, and Start reads the wait from the level and
 * runs SpawnWaves after startWait seconds. When a batch ends, SpawnEnemies queues another only
 * while the total is above zero and canReSpwan is true; Awake clears that flag, and reSpawnEnemies
 * sets it.
 */
using System.Collections;
using UnityEngine;
using SWS;

public class EnemySpawner : MonoBehaviour
{
	public GameObject Player;
	public GameObject[] enemies;
	public GameObject[] Aliens;
	public PathManager[] Paths;
	public float spawnWait;
	public int startWait;
	[HideInInspector]
	public bool randomSpawnPositions;

	public bool canReSpwan;
	public int eneCount;
	public int totalCount;
	int initialCount;

	private GameObject enemyParent;
	private GameObject[] spawnObjects;
	private int currentSpawnPosition;

	void Awake()
	{
		totalCount = LevelManager.Instance.currentLevel.NumOfEnemies;
		eneCount = LevelManager.Instance.currentLevel.NumOfInitialEnemies;

        enemyParent = new GameObject("Enemies");
		spawnObjects = GameObject.FindGameObjectsWithTag("Enemy spawn position");
		initialCount = eneCount;
		// Example: NumOfEnemies 20 and NumOfInitialEnemies 5 leave totalCount at 15 after the
		// first batch, and each later batch subtracts 5 more.
		totalCount -= initialCount;

		canReSpwan = false;
	}

	void Start()
	{
        currentSpawnPosition = 0;
		spawnWait = LevelManager.Instance.currentLevel.EnemieSpawnWait;
		StartCoroutine(SpawnWaves());
	}

	IEnumerator SpawnWaves()
	{
		yield return new WaitForSeconds(startWait);
		while (eneCount > 0)
		{
			
			// Below level 3 no enemy is made, yet the index still steps and eneCount still counts
			// down, so the batch passes with nothing spawned.
			if (LevelManager.Instance.currentLevel.levelNumber >= 3)
			{

				int random = UnityEngine.Random.Range(0, enemies.Length);
				// Spawns only if the point is more than 10 units from the player. Otherwise a
				// neighbouring point is used, or the only point when there is one.
				if (Player != null && Vector3.Distance(spawnObjects[currentSpawnPosition].transform.position, Player.transform.position) > 10)
				{
					GameObject newEnemy = Instantiate(enemies[random], spawnObjects[currentSpawnPosition].transform.position, spawnObjects[currentSpawnPosition].transform.rotation) as GameObject;
					// Only enemies carrying a navMove get a path; others are placed without one.
					if (newEnemy.GetComponent<navMove>() != null)
					{
						PathManager newPath = Instantiate(Paths[0], spawnObjects[currentSpawnPosition].transform.position, spawnObjects[currentSpawnPosition].transform.rotation) as PathManager;
						newEnemy.GetComponent<navMove>().pathContainer = newPath;
						newPath.transform.parent = enemyParent.transform;
					}
					newEnemy.transform.parent = enemyParent.transform;
				}
				else
				{
					if (currentSpawnPosition != spawnObjects.Length - 1)
					{
						GameObject newEnemy = Instantiate(enemies[random], spawnObjects[currentSpawnPosition + 1].transform.position, spawnObjects[currentSpawnPosition + 1].transform.rotation) as GameObject;
						if (newEnemy.GetComponent<navMove>() != null)
						{
							PathManager newPath = Instantiate(Paths[0], spawnObjects[currentSpawnPosition + 1].transform.position, spawnObjects[currentSpawnPosition + 1].transform.rotation) as PathManager;
							newEnemy.GetComponent<navMove>().pathContainer = newPath;
							newPath.transform.parent = enemyParent.transform;
						}
						newEnemy.transform.parent = enemyParent.transform;
					}
					else
					{
						int previous = Mathf.Max(currentSpawnPosition - 1, 0);
						GameObject newEnemy = Instantiate(enemies[random], spawnObjects[previous].transform.position, spawnObjects[previous].transform.rotation) as GameObject;
						if (newEnemy.GetComponent<navMove>() != null)
						{
							PathManager newPath = Instantiate(Paths[0], spawnObjects[previous].transform.position, spawnObjects[previous].transform.rotation) as PathManager;
							newEnemy.GetComponent<navMove>().pathContainer = newPath;
							newPath.transform.parent = enemyParent.transform;
						}
						newEnemy.transform.parent = enemyParent.transform;
					}
				}
			}


			if (randomSpawnPositions)
			{
				currentSpawnPosition = UnityEngine.Random.Range(0, spawnObjects.Length);
			}
			if (!randomSpawnPositions)
			{
				if (currentSpawnPosition != spawnObjects.Length - 1)
				{
					currentSpawnPosition++;
				}
				else
				{
					currentSpawnPosition = 0;
				}
			}
			// Nothing inside the loop yields, so the whole batch spawns in one frame; spawnWait
			// only delays later batches in SpawnEnemies.
			eneCount--;
		}

		// Checked once after each batch; with totalCount at 0 or below, or canReSpwan false, the
		// chain stops until reSpawnEnemies is called.
		if (totalCount > 0 && canReSpwan)
		{
			StartCoroutine(SpawnEnemies());
		}
	}

	IEnumerator SpawnEnemies()
	{
		yield return new WaitForSeconds(spawnWait);
		// Each batch is a full initialCount even when fewer remain: with 7 left and batches of 5,
		// two batches run and totalCount ends at -3.
		totalCount -= initialCount;
		eneCount = initialCount;
		StartCoroutine(SpawnWaves());
	}

	/// <summary>
	/// Starts a batch at once, without the spawnWait delay, and sets whether later batches chain
	/// on; it does nothing once totalCount is 0 or less.
	/// </summary>
	public void reSpawnEnemies(bool can)
	{
		if (totalCount > 0)
		{
			canReSpwan = can;
			totalCount -= initialCount;
			eneCount = initialCount;
			StartCoroutine(SpawnWaves());
		}

	}


}
