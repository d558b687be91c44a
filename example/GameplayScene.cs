// The host's part for the gameplay scene, in place of the Unity editor's scene file and the player
// that loads it: builds the scene from the game's own components as the scene would hold them, runs
// its frames on the UnityEngine stand-in in stubs/ and prints the battle once a second.
using UnityEngine;
using UnityEngine.UI;
using SWS;

public static class GameplayScene
{
    /// <summary>
    /// Builds level 4, then prints 40 lines. Each Step call runs 30 frames of 1/30 s, so each line
    /// follows 30 more frames (1200 frames in all). The unit counts come from
    /// FindGameObjectsWithTag, which sees only active objects in the scene. The unit prefabs that
    /// Build makes are therefore never counted, only their copies.
    /// </summary>
    static void Main()
    {
        Build(4);
        for (int second = 1; second <= 40; second++)
        {
            Engine.Step(1 / 30f, 30);
            // GameManager is looked up again for each line. The kill counts are static fields, so
            // they add up across the whole run.
            System.Console.WriteLine("{0,2} s: enemies {1}, helpers {2}, animals {3} | kills: enemies {4}, police {5}, animals {6} | score {7} | base Life {8:0.000}",
                second, GameObject.FindGameObjectsWithTag("Enemy").Length, GameObject.FindGameObjectsWithTag("Knight").Length,
                GameObject.FindGameObjectsWithTag("animal").Length, CustomContoller.enemyCounter, TimeController.policeCounter,
                TimeController.animalCounter, GameObject.Find("GameManager").GetComponent<ScoreMeter>().score,
                GameObject.Find("GameManager").GetComponent<PlayerHealthSystem>().Life);
        }
    }

    // The scene: GameManager, camera, Player, the player's base, spawn points, three spawners and
    // three helpers beside the Player.
    public static void Build(int levelNumber)
    {
        // GameManager comes first. AddComponent on an object already in the scene runs Awake at
        // once, so LevelManager.Instance is set before any spawner exists. For the same reason, on
        // scene objects, Awake runs before the fields that are set after each AddComponent.
        GameManager(levelNumber);
        // The Player at (0,0,8) with radius 0.5 and the Castle at the origin with radius 2 are 8
        // apart. That is more than the 2.5 of their radii, so the two never begin a contact.
        GameObject player = Thing("Player", "Player", new Vector3(0, 0, 8), 0.5f);
        player.AddComponent<Animator>();
        Thing("PlayerBase", "Castle", Vector3.zero, 2);
        // i = 0 and 1 give enemy points at x 60 with z 0 and 20, tank points at x -60 with the
        // same z, and animal points at z 60 with x 0 and 40. Radius 0 gives them no collider.
        for (int i = 0; i < 2; i++)
        {
            Thing("Enemy point", "Enemy spawn position", new Vector3(60, 0, 20 * i), 0);
            Thing("Tank point", "Tank spawn position", new Vector3(-60, 0, 20 * i), 0);
            Thing("Animal point", "Animal spawn position", new Vector3(40 * i, 0, 60), 0);
        }
        GameObject effect = Effect();
        // The path is a prefab, so it never enters the scene and its PathManager gets no Awake. It
        // reaches each spawner as the one entry of paths.
        GameObject path = Engine.Prefab("Path");
        path.AddComponent<PathManager>();

        Shooter archer = Unit("Archer", "Enemy", "Knight", effect);
        archer.gameObject.AddComponent<navMove>();
        Fire(archer, false);
        PathManager[] paths = { path.GetComponent<PathManager>() };
        Enemies(player, archer.gameObject, paths, 1);

        Shooter tank = Unit("Tank", "Enemy", "Knight", effect);
        // The tank differs from the archer by this flag, 40 lives, amITank in Fire and a startWait
        // of 2 instead of 1.
        tank.isMayPlayerisTank = true;
        tank.lives = 40;
        tank.gameObject.AddComponent<navMove>();
        Fire(tank, true);
        Tanks(player, tank.gameObject, paths, 2);
        Animals(player, Animal(effect), paths, 3, 2);

        // The helper reverses the tags: it is tagged Knight and attacks units tagged Enemy.
        Shooter helper = Unit("Helper", "Knight", "Enemy", effect);
        helper.amIPlayerHelper = true;
        helper.lives = 30;
        // i takes -1 and 1, which puts the copies at (-4,0,12) and (4,0,12). Only these copies
        // run; the helper prefab stays outside the scene. Each copy is about 5.66 from the Player,
        // more than the 1.5 of their radii, so neither touches it.
        for (int i = -1; i <= 1; i += 2)
        {
            Object.Instantiate(helper.gameObject, new Vector3(4 * i, 0, 12), Quaternion.identity);
        }
    }

    public static EnemySpawner Enemies(GameObject player, GameObject prefab, PathManager[] paths, int startWait)
    {
        // new GameObject puts the spawner straight into the scene, so its Awake runs here, before
        // Player and the other fields are set. Its Start waits for the first frame, when every
        // field is in place.
        EnemySpawner spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
        spawner.Player = player;
        spawner.enemies = new[] { prefab };
        spawner.Paths = paths;
        spawner.startWait = startWait;
        return spawner;
    }

    public static TankSpawner Tanks(GameObject player, GameObject prefab, PathManager[] paths, int startWait)
    {
        TankSpawner spawner = new GameObject("TankSpawner").AddComponent<TankSpawner>();
        spawner.Player = player;
        spawner.enemies = new[] { prefab };
        spawner.Paths = paths;
        spawner.startWait = startWait;
        return spawner;
    }

    public static AnimalSpawner Animals(GameObject player, GameObject prefab, PathManager[] paths, int count, float spawnWait)
    {
        AnimalSpawner spawner = new GameObject("AnimalSpawner").AddComponent<AnimalSpawner>();
        spawner.Player = player;
        spawner.animals = new[] { prefab };
        spawner.Paths = paths;
        spawner.animalCount = count;
        spawner.spawnWait = spawnWait;
        return spawner;
    }

    public static GameObject GameManager(int levelNumber)
    {
        GameObject manager = new GameObject("GameManager");
        // currentLevel is the Level that the field initializer made, so these writes change that
        // object in place.
        LevelManager.Level level = manager.AddComponent<LevelManager>().currentLevel;
        level.levelNumber = levelNumber;
        level.NumOfEnemies = 6;
        level.NumOfInitialEnemies = 3;
        level.EnemieSpawnWait = 20;
        level.NumOfTanks = 2;
        level.NumOfInitialTanks = 1;
        level.TankSpawnWait = 20;
        manager.AddComponent<PlayerHealthSystem>().Life = 100;
        manager.AddComponent<ScoreMeter>();
        manager.AddComponent<TimeController>();
        Thing("Main Camera", "MainCamera", new Vector3(0, 30, -40), 0).AddComponent<Camera>();
        return manager;
    }

    // An object in the scene, with a collider when radius is above 0.
    public static GameObject Thing(string name, string tag, Vector3 position, float radius, GameObject parent = null)
    {
        GameObject thing = new GameObject(name) { tag = tag };
        // The parent is set before localPosition because the parent setter keeps the world
        // position. Set afterwards, position would be read as a world point instead of an offset
        // from the parent.
        if (parent != null) thing.transform.parent = parent.transform;
        thing.transform.localPosition = position;
        // A radius of 0 or less adds no collider, so the object takes part in no contacts.
        if (radius > 0) thing.AddComponent<Collider>().radius = radius;
        return thing;
    }

    // A unit prefab: Shooter with its Health/Healthbar bar, NavMeshAgent, Animator and a collider.
    public static Shooter Unit(string name, string tag, string attackTag, GameObject dieEffect)
    {
        // A prefab is outside the scene, so none of the components added below run Awake, Start or
        // Update until Instantiate copies them. That is why their fields can be set after
        // AddComponent.
        GameObject unit = Engine.Prefab(name);
        unit.tag = tag;
        unit.AddComponent<Collider>().radius = 1;
        NavMeshAgent agent = unit.AddComponent<NavMeshAgent>();
        agent.speed = 5;
        agent.stoppingDistance = 3;
        unit.AddComponent<Animator>();
        // Health hangs 2.5 above the unit and Healthbar 2.5 above Health, so the Slider sits 5
        // above the unit. As children, both are copied with each instance.
        Thing("Healthbar", "Untagged", new Vector3(0, 2.5f, 0), 0, Thing("Health", "Untagged", new Vector3(0, 2.5f, 0), 0, unit)).AddComponent<Slider>();
        Shooter shooter = unit.AddComponent<Shooter>();
        shooter.attackTag = attackTag;
        shooter.attackCastleTag = "Castle";
        shooter.minAttackDistance = 40;
        shooter.castleStoppingDistance = 200;
        shooter.damage = 10;
        shooter.lives = 30;
        shooter.dieEffect = dieEffect;
        return shooter;
    }

    // Gives a unit prefab its FireController, an arrowSpawner ahead of it and the two arrows it fires.
    public static FireController Fire(Shooter unit, bool tank)
    {
        FireController fire = unit.gameObject.AddComponent<FireController>();
        fire.amITank = tank;
        fire.fireRate = 1;
        // arrowSpawner is a child of the unit, so in a copy this field is remapped to the copy's
        // own child. arrow and animationArrow are separate prefabs outside the unit, so every copy
        // keeps pointing at the same two prefabs.
        fire.arrowSpawner = Thing("arrowSpawner", "Untagged", new Vector3(0, 1, 1.5f), 0, unit.gameObject).transform;
        GameObject arrow = Engine.Prefab("Arrow");
        arrow.AddComponent<Collider>().isTrigger = true;
        arrow.AddComponent<Rigidbody>();
        arrow.AddComponent<Arrow>();
        fire.arrow = arrow;
        GameObject bullet = Engine.Prefab("AnimationArrow");
        bullet.AddComponent<Collider>().isTrigger = true;
        bullet.AddComponent<bulletCollision>();
        fire.animationArrow = bullet;
        return fire;
    }

    public static GameObject Animal(GameObject dieEffect)
    {
        GameObject animal = Engine.Prefab("Deer");
        animal.tag = "animal";
        animal.AddComponent<Collider>().radius = 1;
        animal.AddComponent<splineMove>();
        AnimalController controller = animal.AddComponent<AnimalController>();
        controller.lives = 10;
        controller.dieEffect = dieEffect;
        return animal;
    }

    // A die effect prefab that removes itself after 3 s.
    public static GameObject Effect()
    {
        GameObject effect = Engine.Prefab("DieEffect");
        effect.AddComponent<destroy>();
        return effect;
    }
}
