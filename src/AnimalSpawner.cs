/*
 * Spawns animals one at a time at the objects tagged as animal spawn positions, and gives each one
 * its own copy of the first path prefab placed where it appeared. Awake collects the spawn points
 * and makes the parent object before Start launches the SpawnWaves coroutine, which counts
 * animalCount down to zero. Update waits until no object tagged animal is found and that count is
 * spent, then starts a new run of five through reSpawnEnemies.
 */
using System.Collections;
using UnityEngine;
using SWS;

public class AnimalSpawner : MonoBehaviour
{
    public GameObject Player;
    public GameObject[] animals;
    public PathManager[] Paths;
    public int animalCount;
    public float spawnWait;
    public bool randomSpawnPositions;

    /// <summary>
    /// Parent for every spawned animal and path, so they sit under one object in the hierarchy.
    /// </summary>
    private GameObject animalParent;
    private GameObject[] spawnObjects;
    /// <summary>
    /// Index into spawnObjects for the next spawn; it cycles 0, 1, ..., Length-1, 0 unless
    /// randomSpawnPositions is set.
    /// </summary>
    private int currentSpawnPosition;

    void Awake()
    {
        animalParent = new GameObject("Animals");
        // At least one object must carry this tag, since SpawnWaves indexes the array without
        // checking its length.
        spawnObjects = GameObject.FindGameObjectsWithTag("Animal spawn position");
    }

    void Start()
    {
        currentSpawnPosition = 0;
        StartCoroutine(SpawnWaves());
    }

    void Update()
    {
        // FindWithTag returns null when no active object has the tag. reSpawnEnemies sets
        // animalCount to 5 at once, so this does not fire again on the next frame.
        if (!GameObject.FindWithTag("animal") && animalCount <= 0)
        {
            reSpawnEnemies(5);
        }
    }

    IEnumerator SpawnWaves()
    {
        yield return new WaitForSeconds(0);
        while (animalCount > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so any prefab index from 0
            // to animals.Length-1 can be picked.
            int random = UnityEngine.Random.Range(0, animals.Length);
            // Spawns only if the point is more than 20 units from the player. Otherwise the next
            // point is used, or the previous one at the end of the array (the same one when it is
            // the only point).
            if (Player != null && Vector3.Distance(spawnObjects[currentSpawnPosition].transform.position, Player.transform.position) > 20)
            {
                GameObject newEnemy = Instantiate(animals[random], spawnObjects[currentSpawnPosition].transform.position, spawnObjects[currentSpawnPosition].transform.rotation) as GameObject;
                // The path is made at the point where the animal was placed.
                PathManager newPath = Instantiate(Paths[0], spawnObjects[currentSpawnPosition].transform.position, spawnObjects[currentSpawnPosition].transform.rotation) as PathManager;
                newEnemy.GetComponent<splineMove>().pathContainer = newPath;
                newEnemy.transform.parent = animalParent.transform;
                newPath.transform.parent = animalParent.transform;
            }
            else
            {
                // Example with 3 points where point 1 is too close to the player: the animal
                // appears at point 2. At index 2 it falls back to point 1, and with a single point
                // Mathf.Max keeps it at 0.
                if (currentSpawnPosition != spawnObjects.Length - 1)
                {
                    GameObject newEnemy = Instantiate(animals[random], spawnObjects[currentSpawnPosition + 1].transform.position, spawnObjects[currentSpawnPosition + 1].transform.rotation) as GameObject;
                    PathManager newPath = Instantiate(Paths[0], spawnObjects[currentSpawnPosition + 1].transform.position, spawnObjects[currentSpawnPosition + 1].transform.rotation) as PathManager;
                    newEnemy.GetComponent<splineMove>().pathContainer = newPath;
                    newEnemy.transform.parent = animalParent.transform;
                    newPath.transform.parent = animalParent.transform;
                }
                else {
                    int previous = Mathf.Max(currentSpawnPosition - 1, 0);
                    GameObject newEnemy = Instantiate(animals[random], spawnObjects[previous].transform.position, spawnObjects[previous].transform.rotation) as GameObject;
                    PathManager newPath = Instantiate(Paths[0], spawnObjects[previous].transform.position, spawnObjects[previous].transform.rotation) as PathManager;
                    newEnemy.GetComponent<splineMove>().pathContainer = newPath;
                    newEnemy.transform.parent = animalParent.transform;
                    newPath.transform.parent = animalParent.transform;
                }
            }

            // A random pick happens before the wait, while the sequential step happens after it;
            // either way, only the next iteration's point changes.
            if (randomSpawnPositions)
            {
                currentSpawnPosition = UnityEngine.Random.Range(0, spawnObjects.Length);
            }

            yield return new WaitForSeconds(spawnWait);

            if (!randomSpawnPositions)
            {
                // Sequential order wraps past the last point, e.g. with 3 points it goes 0, 1, 2,
                // 0.
                if (currentSpawnPosition != spawnObjects.Length - 1)
                {
                    currentSpawnPosition++;
                } else
                {
                    currentSpawnPosition = 0;
                }
            }

            // The loop ends when this reaches zero, which is also the condition Update waits for
            // before starting another run.
            animalCount--;

            yield return new WaitForSeconds(0);
        }
    }

    /// <summary>
    /// Starts a new coroutine rather than resuming one; a run still in progress would share
    /// animalCount and currentSpawnPosition with it.
    /// </summary>
    public void reSpawnEnemies(int count)
    {
        animalCount = count;
        StartCoroutine(SpawnWaves());
    }
}
