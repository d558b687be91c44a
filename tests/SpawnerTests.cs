/*
 * Scene tests that check how the enemy, tank and animal spawners place units over time. Each test
 * lays out tagged spawn points along the x axis with the static Points helper. It then builds a
 * spawner through GameplayScene, advances time with Seconds and reads back the x positions of the
 * tagged objects with Spawned. The constructor's level, player and single path are shared by every
 * test in the class, and each test tunes the level's counts before it creates a spawner.
 */
using System.Linq;
using SWS;
using UnityEngine;
using Xunit;

public class SpawnerTests : SceneTest
{
    readonly GameObject player;
    readonly LevelManager.Level level;
    readonly PathManager[] paths;

    public SpawnerTests()
    {
        // Tests write this level's counts, such as NumOfEnemies, NumOfInitialTanks and
        // levelNumber, before they build a spawner.
        level = GameplayScene.GameManager(4).GetComponent<LevelManager>().currentLevel;
        player = Thing("Player", "Player", 0, 0);
        GameObject path = Engine.Prefab("Path");
        paths = new[] { path.AddComponent<PathManager>() };
    }

    /// <summary>
    /// Adding navMove gives spawned copies the component whose pathContainer the tests inspect; the
    /// Plain prefabs lack it, so no path is cloned for them.
    /// </summary>
    static GameObject Soldier(string tag)
    {
        GameObject soldier = Engine.Prefab("Soldier");
        soldier.tag = tag;
        soldier.AddComponent<navMove>();
        return soldier;
    }

    /// <summary>
    /// Every point sits at z = 0, so the x coordinate alone tells the points apart in Spawned.
    /// </summary>
    static void Points(string tag, params float[] xs)
    {
        foreach (float x in xs) Thing("Point", tag, x, 0);
    }

    /// <summary>
    /// Results come back in FindGameObjectsWithTag order, and the exact-array asserts depend on
    /// that order.
    /// </summary>
    static float[] Spawned(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag).Select(g => g.transform.position.x).ToArray();
    }

    [Fact]
    public void EnemyWavesComeAtThePointsInTurnAndFollowEachOtherOnceRespawned()
    {
        level.NumOfEnemies = 9;
        Points("Enemy spawn position", 20, 40, 60);
        EnemySpawner spawner = GameplayScene.Enemies(player, Soldier("Enemy"), paths, 1);
        // totalCount is already 6 before anything appears, one wave of three short of the 9
        // enemies. Two later waves of three bring it to 0 by the final check.
        Assert.Equal(6, spawner.totalCount);
        Seconds(1);
        Assert.Empty(Spawned("Enemy"));
        Seconds(0.25f);
        Assert.Equal(new float[] { 20, 40, 60 }, Spawned("Enemy"));
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.All(enemies, e => Assert.Equal("Enemies", e.transform.parent.name));
        PathManager[] ownPaths = enemies.Select(e => e.GetComponent<navMove>().pathContainer).ToArray();
        Assert.Equal(3, ownPaths.Distinct().Count());
        Assert.All(ownPaths, p => Assert.Equal("Path(Clone)", p.name));
        Assert.All(ownPaths, p => Assert.Equal("Enemies", p.transform.parent.name));

        // Without a reSpawnEnemies call no second wave comes, even after 30 seconds.
        Seconds(30);
        Assert.Equal(3, Spawned("Enemy").Length);
        spawner.reSpawnEnemies(true);
        Seconds(1.25f);
        Assert.Equal(6, Spawned("Enemy").Length);
        Seconds(20);
        Assert.Equal(6, Spawned("Enemy").Length);
        // The third wave needs no further call. It appears between 21.25 and 22.5 seconds after
        // the single reSpawnEnemies call, taking the count from 6 to 9.
        Seconds(1.25f);
        Assert.Equal(9, Spawned("Enemy").Length);
        Assert.Equal(0, spawner.totalCount);
        Seconds(30);
        Assert.Equal(9, Spawned("Enemy").Length);
    }

    [Fact]
    public void EnemiesTakeTheNeighbouringPointBesideThePlayerOrTheOnlyOneAndOnlyNavMoveGetsAPath()
    {
        Points("Enemy spawn position", 5, 40, 95);
        Points("Tank spawn position", 100);
        // With the player at x = 100, no enemy appears at 95, the point nearest the player. The
        // point at 40 is used twice, giving 5, 40, 40. The lone tank point at 100 takes both
        // tanks.
        player.transform.position = new Vector3(100, 0, 0);
        GameObject plain = Engine.Prefab("Plain");
        plain.tag = "Enemy";
        GameplayScene.Enemies(player, plain, paths, 1);
        GameObject plainTank = Engine.Prefab("PlainTank");
        plainTank.tag = "Tank";
        level.NumOfInitialTanks = 2;
        GameplayScene.Tanks(player, plainTank, paths, 1);
        Seconds(1.25f);
        Assert.Equal(new float[] { 5, 40, 40 }, Spawned("Enemy"));
        Assert.Equal(new float[] { 100, 100 }, Spawned("Tank"));
        // Neither Plain prefab carries navMove, so no Path clone should exist.
        Assert.Null(GameObject.Find("Path(Clone)"));
    }

    [Fact]
    public void NoEnemyBeforeLevel3AndNoTankBeforeLevel4()
    {
        level.levelNumber = 3;
        Points("Enemy spawn position", 20, 40);
        Points("Tank spawn position", 20, 40);
        // Three enemies come from only two points, so a point is reused.
        GameplayScene.Enemies(player, Soldier("Enemy"), paths, 1);
        TankSpawner tanks = GameplayScene.Tanks(player, Soldier("Tank"), paths, 1);
        Seconds(2);
        Assert.Equal(3, Spawned("Enemy").Length);
        Assert.Empty(Spawned("Tank"));
        // At level 3 the tank spawner counts nothing at all, not just spawns nothing.
        Assert.Equal(0, tanks.eneCount);
    }

    [Fact]
    public void TankWavesComeFromTheLevelsTankCountsAndWait()
    {
        level.NumOfTanks = 4;
        level.NumOfInitialTanks = 2;
        level.TankSpawnWait = 5;
        Points("Tank spawn position", 20, 40);
        TankSpawner spawner = GameplayScene.Tanks(player, Soldier("Tank"), paths, 1);
        Seconds(1.25f);
        Assert.Equal(new float[] { 20, 40 }, Spawned("Tank"));
        Assert.All(GameObject.FindGameObjectsWithTag("Tank"), t => Assert.NotNull(t.GetComponent<navMove>().pathContainer));
        spawner.reSpawnEnemies(true);
        Seconds(1.25f);
        Assert.Equal(4, Spawned("Tank").Length);
        // NumOfTanks is 4 and four tanks are already out, so a further respawn call adds none even
        // after 10 seconds.
        spawner.reSpawnEnemies(true);
        Seconds(10);
        Assert.Equal(4, Spawned("Tank").Length);
    }

    [Fact]
    public void AnimalsComeOneEachWaitAwayFromThePlayerAndFiveMoreWhenAllAreGone()
    {
        // The player stays at x = 0, and across these checks the point at 10 is never used. Spawns
        // go 30, then 30 again, then 60.
        Points("Animal spawn position", 10, 30, 60);
        GameplayScene.Animals(player, GameplayScene.Animal(GameplayScene.Effect()), paths, 3, 1);
        Seconds(0.25f);
        Assert.Equal(new float[] { 30 }, Spawned("animal"));
        Seconds(1.25f);
        Assert.Equal(new float[] { 30, 30 }, Spawned("animal"));
        Seconds(1.25f);
        Assert.Equal(new float[] { 30, 30, 60 }, Spawned("animal"));
        GameObject[] animals = GameObject.FindGameObjectsWithTag("animal");
        Assert.All(animals, a => Assert.Equal("Animals", a.transform.parent.name));
        Assert.Equal(3, animals.Select(a => a.GetComponent<splineMove>().pathContainer).Distinct().Count());

        Seconds(5);
        Assert.Equal(3, Spawned("animal").Length);
        // Once every animal is destroyed, five new ones are expected within 6 seconds.
        foreach (GameObject animal in animals) Object.Destroy(animal);
        Seconds(6);
        Assert.Equal(5, Spawned("animal").Length);
    }

    [Fact]
    public void RandomSpawnPositionsReachTheLastPointInAllThreeSpawners()
    {
        level.NumOfInitialEnemies = level.NumOfInitialTanks = 40;
        Points("Enemy spawn position", 20, 40, 60);
        Points("Tank spawn position", 20, 40, 60);
        Points("Animal spawn position", 20, 40, 60);
        player.transform.position = new Vector3(0, 0, 100);
        GameplayScene.Enemies(player, Soldier("Enemy"), paths, 1).randomSpawnPositions = true;
        GameplayScene.Tanks(player, Soldier("Tank"), paths, 1).randomSpawnPositions = true;
        GameplayScene.Animals(player, GameplayScene.Animal(GameplayScene.Effect()), paths, 40, 0).randomSpawnPositions = true;
        Seconds(20);
        // The first found object is skipped, so the last point at 60 has to come from some other
        // spawn.
        Assert.Contains(60, Spawned("Enemy").Skip(1));
        Assert.Contains(60, Spawned("Tank").Skip(1));
        Assert.Contains(60, Spawned("animal").Skip(1));
    }
}
