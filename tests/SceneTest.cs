using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, with the game's shared counters and flags cleared.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        CustomContoller.enemyCounter = TimeController.policeCounter = TimeController.animalCounter = 0;
        CustomContoller.isRiflePicked = CustomContoller.isGamePaused = false;
        PlayerHealthSystem.bloodLife = 0;
        FireController.behiendTheHouse = false;
        CameraShake.Shakeduration = 0;
        TargetDefiner.target = null;
    }

    // Steps the frames of that many seconds, eight frames a second.
    protected static void Seconds(float seconds)
    {
        Engine.Step(0.125f, (int)System.Math.Round(seconds * 8));
    }

    protected static GameObject Thing(string name, string tag, float x, float z, float radius = 0)
    {
        return GameplayScene.Thing(name, tag, new Vector3(x, 0, z), radius);
    }

    protected static Shooter Spawn(string tag, string attackTag, float x, float z = 0)
    {
        Shooter prefab = GameplayScene.Unit(tag, tag, attackTag, GameplayScene.Effect());
        return (Shooter)Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity);
    }

    // A unit that never moves or strikes: a target for the others.
    protected static Shooter Dummy(string tag, float x, float z = 0)
    {
        Shooter dummy = Spawn(tag, "Nobody", x, z);
        dummy.castleStoppingDistance = 0;
        dummy.damage = 0;
        dummy.lives = 1000;
        return dummy;
    }

    protected static void Near(float expected, float actual, float within = 0.01f)
    {
        Assert.InRange(actual, expected - within, expected + within);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= within, "expected " + expected + ", got " + actual);
    }
}
