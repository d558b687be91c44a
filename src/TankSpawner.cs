/*
 * Spawns enemy tanks in waves at objects tagged "Tank spawn position", with counts and delays read
 * from LevelManager's current level. Awake takes the first wave's size from NumOfInitialTanks and
 * keeps the remainder in totalCount. SpawnWaves places a whole wave after startWait. Each later
 * wave, started by reSpawnEnemies or by SpawnEnemies once canReSpwan is set, deducts initialCount
 * again. Spawned tanks and their path copies are parented under a new "Enemies" object.
 */
using UnityEngine;
using System.Collections;

public class TankSpawner : MonoBehaviour
{


    public GameObject Player;

    public GameObject[] enemies;
    public GameObject[] Aliens;
    public SWS.PathManager[] Paths;
    public float spawnWait;
    public int startWait;
    [HideInInspector]
    public bool randomSpawnPositions;
    /// <summary>
    /// Forced false in Awake; only reSpawnEnemies sets it, enabling the automatic wave chain.
    /// </summary>
    public bool canReSpwan;

    public int eneCount;
    /// <summary>
    /// Tanks owed to waves not yet started; it can go negative, which ends respawning.
    /// </summary>
    public int totalCount;
    private int initialCount;
    private GameObject enemyParent;
    private GameObject[] spawnObjects;
    private int currentSpawnPosition;

    void Awake()
    {
        totalCount = LevelManager.Instance.currentLevel.NumOfTanks;
        eneCount = LevelManager.Instance.currentLevel.NumOfInitialTanks;
        enemyParent = new GameObject("Enemies");
        spawnObjects = GameObject.FindGameObjectsWithTag("Tank spawn position");
        initialCount = eneCount;
        // NumOfTanks 10 with 4 initial leaves 6 here; with respawning on, later waves bring it to
        // 2 and then -2, so three waves of four are placed.
        totalCount -= initialCount;
        canReSpwan = false;
    }

    void Start()
    {
        currentSpawnPosition = 0;
        spawnWait = LevelManager.Instance.currentLevel.TankSpawnWait;
        StartCoroutine(SpawnWaves());
    }

    IEnumerator SpawnWaves()
    {
        yield return new WaitForSeconds(startWait);


        // No yield inside the loop, so a whole wave spawns in one frame.
        while (eneCount > 0)
        {

            // random enemy
            if (LevelManager.Instance.currentLevel.levelNumber >= 4)
            {
                // Reached only on level 4 and above; lower levels still consume eneCount and
                // advance the spawn point without creating anything.
                int random = Random.Range(0, enemies.Length);
                // If the Player is within 10 units of the current point, the enemy uses the next
                // point instead, or the previous one when at the last index (index 0 when it is the
                // only point).
                if (Player != null && Vector3.Distance(spawnObjects[currentSpawnPosition].transform.position, Player.transform.position) > 10)
                {
                    GameObject newEnemy = Instantiate(enemies[random], spawnObjects[currentSpawnPosition].transform.position, spawnObjects[currentSpawnPosition].transform.rotation) as GameObject;
                    // A tank with an SWS.navMove gets its own copy of Paths[0], placed at the
                    // spawn point, as its pathContainer.
                    if (newEnemy.GetComponent<SWS.navMove>() != null)
                    {
                        SWS.PathManager newPath = Instantiate(Paths[0], spawnObjects[currentSpawnPosition].transform.position, spawnObjects[currentSpawnPosition].transform.rotation) as SWS.PathManager;
                        newEnemy.GetComponent<SWS.navMove>().pathContainer = newPath;
                        newPath.transform.parent = enemyParent.transform;
                    }

                    newEnemy.transform.parent = enemyParent.transform;
                }
                else
                    if (currentSpawnPosition != spawnObjects.Length - 1)
                    {
                        // Also reached when Player is null.
                        GameObject newEnemy = Instantiate(enemies[random], spawnObjects[currentSpawnPosition + 1].transform.position, spawnObjects[currentSpawnPosition + 1].transform.rotation) as GameObject;
                        if (newEnemy.GetComponent<SWS.navMove>() != null)
                        {
                            SWS.PathManager newPath = Instantiate(Paths[0], spawnObjects[currentSpawnPosition + 1].transform.position, spawnObjects[currentSpawnPosition + 1].transform.rotation) as SWS.PathManager;
                            newEnemy.GetComponent<SWS.navMove>().pathContainer = newPath;
                            newPath.transform.parent = enemyParent.transform;
                        }

                        newEnemy.transform.parent = enemyParent.transform;
                    }
                    else
                    {
                        int previous = Mathf.Max(currentSpawnPosition - 1, 0);
                        GameObject newEnemy = Instantiate(enemies[random], spawnObjects[previous].transform.position, spawnObjects[previous].transform.rotation) as GameObject;
                        if (newEnemy.GetComponent<SWS.navMove>() != null)
                        {
                            SWS.PathManager newPath = Instantiate(Paths[0], spawnObjects[previous].transform.position, spawnObjects[previous].transform.rotation) as SWS.PathManager;
                            newEnemy.GetComponent<SWS.navMove>().pathContainer = newPath;
                            newPath.transform.parent = enemyParent.transform;
                        }

                        newEnemy.transform.parent = enemyParent.transform;
                    }
            }



            // Random picks may repeat a point; otherwise points cycle in order, as 0, 1, 2, 0 with
            // three points.
            if (randomSpawnPositions)
            {
                currentSpawnPosition = Random.Range(0, spawnObjects.Length);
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


            eneCount--;

        }
        // Auto-chaining needs tanks remaining and canReSpwan set.
        if (totalCount > 0 && canReSpwan)
        {
            StartCoroutine(SpawnEnemies());
        }

    }

    /// <summary>
    /// Waits spawnWait, then SpawnWaves adds its own startWait before the next wave.
    /// </summary>
    IEnumerator SpawnEnemies()
    {
        yield return new WaitForSeconds(spawnWait);
        totalCount -= initialCount;
        eneCount = initialCount;
        StartCoroutine(SpawnWaves());

    }

    /// <summary>
    /// Does nothing once totalCount is zero or less. Each other call deducts initialCount and
    /// starts another SpawnWaves coroutine alongside any already running.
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
