using UnityEngine;

/// <summary>
/// Holds the level being played, as the scene sets it; the spawners read their counts and waits
/// from LevelManager.Instance.currentLevel.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;
    public Level currentLevel = new Level();

    void Awake()
    {
        Instance = this;
    }

    [System.Serializable]
    public class Level
    {
        public int levelNumber;
        public int NumOfEnemies;
        public int NumOfInitialEnemies;
        public int NumOfTanks;
        public int NumOfInitialTanks;
        public float EnemieSpawnWait;
        public float TankSpawnWait;
    }
}
