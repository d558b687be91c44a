/*
 * Tests for the player's fighting, rifle and several small scene scripts. Each test starts from
 * the reset scene that SceneTest prepares and is driven by stepping frames of 0.125 s. The
 * constructor builds a game manager and a kinematic player with an Animator whose stateTags mark
 * three attack states "Action" and Idle "idle", plus an AudioSource whose played list records
 * every clip in order. Fighter wires a FightController to three limb colliders, and Limbs reads
 * which of them are enabled, so assertions can check limbs, animator states, lives and sounds
 * after each step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    readonly GameObject manager, player;
    readonly Animator animator;
    readonly AudioSource audio;

    public PlayerTests()
    {
        manager = GameplayScene.GameManager(4);
        player = Thing("Player", "Player", 0, 0);
        // Kinematic, so Rigidbody.Move returns at once and gravity never shifts the player between
        // frames.
        player.AddComponent<Rigidbody>().isKinematic = true;
        animator = player.AddComponent<Animator>();
        foreach (string state in new[] { "Attacking", "Punch2", "Kick" }) animator.stateTags[state] = "Action";
        animator.stateTags["Idle"] = "idle";
        // Starting in Idle, tagged "idle", is the idle state that the reacting test needs.
        animator.Play("Idle");
        audio = player.AddComponent<AudioSource>();
    }

    FightController Fighter()
    {
        FightController fight = player.AddComponent<FightController>();
        fight.Player = player;
        // Limbs are children of the player at local offsets, so they follow its position and
        // turning.
        fight.rightHand = Limb("RightHand", new Vector3(0.5f, 1, 0.5f));
        fight.leftHand = Limb("LeftHand", new Vector3(-0.5f, 1, 0.5f));
        fight.foot = Limb("Foot", new Vector3(0, 0.2f, 0.5f));
        fight.byteEffect = GameplayScene.Effect();
        fight.punchSound = new AudioClip { name = "punch" };
        fight.kickSound = new AudioClip { name = "kick" };
        fight.reactSound = new AudioClip { name = "react" };
        fight.attackTag = "Enemy";
        return fight;
    }

    GameObject Limb(string name, Vector3 localPosition)
    {
        GameObject limb = GameplayScene.Thing(name, "Untagged", localPosition, 0, player);
        // Each limb is a sphere of radius 0.2; its enabled flag is what Limbs reports.
        limb.AddComponent<CapsuleCollider>().radius = 0.2f;
        return limb;
    }

    static bool[] Limbs(FightController fight)
    {
        // Order is right hand, left hand, foot; the asserted bool arrays follow it.
        return new[] { fight.rightHand, fight.leftHand, fight.foot }.Select(l => l.GetComponent<CapsuleCollider>().enabled).ToArray();
    }

    bool Playing(string state)
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    /// <summary>
    /// The expected directions come from the enemy at z 3 with a different height offset for each
    /// Punch argument: -0.35 for false and 1.7 for true.
    /// </summary>
    [Fact]
    public void StrikesEnableTheirLimbPlayTheirStateAndSoundAndTurnThePlayerToANearTarget()
    {
        FightController fight = Fighter();
        GameObject enemy = Thing("Enemy", "Enemy", 0, 3);
        enemy.AddComponent<Animator>();
        Seconds(0.125f);
        fight.Punch(false);
        Assert.Equal(new[] { true, false, false }, Limbs(fight));
        Assert.True(Playing("Attacking"));
        Near(new Vector3(0, -0.35f, 3).normalized, player.transform.forward);
        fight.Punch(true);
        Near(new Vector3(0, 1.7f, 3).normalized, player.transform.forward);
        fight.Kick();
        Assert.Equal(new[] { false, false, true }, Limbs(fight));
        Assert.True(Playing("Kick"));
        // Punch2(true) leaves the limbs as Kick set them: only the foot stays enabled.
        fight.Punch2(true);
        Assert.Equal(new[] { false, false, true }, Limbs(fight));
        Assert.True(Playing("Punch2"));
        fight.Punch2(false);
        Assert.Equal(new[] { false, true, false }, Limbs(fight));
        // At z 4.5, with the rotation reset, the kick must leave forward along +z, so this target
        // is not turned toward.
        enemy.transform.position = new Vector3(0, 0, 4.5f);
        player.transform.rotation = Quaternion.identity;
        Seconds(0.125f);
        fight.Kick();
        Near(Vector3.forward, player.transform.forward);
        // One sound per strike call, and Punch2 plays the punch clip.
        Assert.Equal(new[] { "punch", "punch", "kick", "punch", "punch", "kick" }, audio.played);
    }

    /// <summary>
    /// The dummy never strikes and starts with 1000 lives, so any loss comes from the player.
    /// </summary>
    [Fact]
    public void ALimbThatStrikesInAnActionStateHurtsEnemiesBySevenAndAnimalsByFive()
    {
        FightController fight = Fighter();
        Shooter enemy = Dummy("Enemy", 10);
        GameObject animal = (GameObject)Object.Instantiate(GameplayScene.Animal(GameplayScene.Effect()), new Vector3(-10, 0, 0), Quaternion.identity);
        Seconds(0.125f);
        Vector3 hand = fight.rightHand.transform.position;
        // The touch point is exactly 1 unit ahead of the right hand.
        Vector3 touching = hand + new Vector3(0, 0, 1);
        enemy.transform.position = touching;
        Seconds(0.125f);
        // A touch while the player is still Idle costs nothing.
        Assert.Equal(1000, enemy.lives);
        // Moving away and back makes the touch after the punch a new overlap.
        enemy.transform.position = new Vector3(10, 0, 0);
        Seconds(0.125f);
        fight.Punch(false);
        enemy.transform.position = touching;
        Seconds(0.125f);
        Near(993, enemy.lives);
        Assert.True(enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("React"));
        Assert.Equal("react", audio.played.Last());
        Vector3 effect = manager.GetComponentsInChildren<Transform>()[1].position;
        // The two distances add up to 1, the hand-to-enemy gap, only if the effect lies on the
        // segment between them.
        Near(1, Vector3.Distance(effect, hand) + Vector3.Distance(effect, touching));
        enemy.transform.position = new Vector3(10, 0, 0);
        animal.transform.position = touching;
        Seconds(0.125f);
        Assert.Equal(5, animal.GetComponent<AnimalController>().lives);
        Assert.Equal(3, manager.GetComponentsInChildren<Transform>().Length);
    }

    /// <summary>
    /// The dummy at z 3 does no damage; only its hit flag and Attacking state matter here.
    /// </summary>
    [Fact]
    public void AnAttackingTargetThatHitsThePlayerMakesAnIdlePlayerReactUnlessARifleIsPicked()
    {
        Fighter();
        Shooter enemy = Dummy("Enemy", 0, 3);
        AudioSource enemyAudio = enemy.gameObject.AddComponent<AudioSource>();
        Seconds(0.125f);
        enemy.isPlayerHitted = true;
        enemy.GetComponent<Animator>().Play("Attacking");
        CustomContoller.isRiflePicked = true;
        Seconds(0.125f);
        Assert.Empty(audio.played);
        CustomContoller.isRiflePicked = false;
        Seconds(0.125f);
        Assert.Equal(new[] { "punch" }, enemyAudio.played);
        Assert.True(Playing("React"));
        Assert.Equal(new[] { "react" }, audio.played);
        // By now the player is in React, not Idle, so a further frame adds no second react sound.
        Seconds(0.125f);
        Assert.Single(audio.played);
    }

    [Fact]
    public void TheRifleShootsWhatItsRayHitsSparesHelpersAndPicksUpDesObjects()
    {
        PLayerFireController rifle = player.AddComponent<PLayerFireController>();
        // The spawner sits at local (0, 1, 0.5), so shots leave along +z at height 1.
        rifle.bulletSpawner = GameplayScene.Thing("BulletSpawner", "Untagged", new Vector3(0, 1, 0.5f), 0, player).transform;
        rifle.bullet = Engine.Prefab("Bullet");
        rifle.ignition = Engine.Prefab("Ignition");
        rifle.hitParticle = Engine.Prefab("HitParticle");
        rifle.damage = 10;
        // With nothing in the ray's path a bullet is still spawned.
        rifle.Shoot();
        Assert.NotNull(GameObject.Find("Bullet(Clone)"));
        Thing("PlayerBase", "Castle", 0, -50, 2);
        Shooter enemy = Dummy("Enemy", 0, 20);
        enemy.transform.position = new Vector3(0, 1, 20);
        Seconds(0.125f);
        rifle.Shoot();
        Near(new Vector3(0, 1, 2.5f), GameObject.FindGameObjectsWithTag("Untagged").Last(g => g.name == "Bullet(Clone)").transform.position);
        Near(new Vector3(0, 1, 0.5f), GameObject.Find("Ignition(Clone)").transform.position);
        // Raycast reports where the ray enters a sphere, so a hit at z 19 on an enemy centred at z
        // 20 and height 1 means a collider of radius 1.
        Near(new Vector3(0, 1, 19), GameObject.Find("HitParticle(Clone)").transform.position);
        Assert.True(enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("React"));
        // 1000 minus the rifle's damage of 10.
        Near(990, enemy.lives);
        Assert.Equal("PlayerBase", enemy.targetName);
        enemy.amIPlayerHelper = true;
        rifle.Shoot();
        Near(990, enemy.lives);
        enemy.amIPlayerHelper = false;
        // Moved 10 units aside, the enemy is off the +z ray, so lives stay at 990.
        enemy.transform.position = new Vector3(10, 1, 20);
        Seconds(0.125f);
        rifle.Shoot();
        Near(990, enemy.lives);

        // The player needs a collider, default radius 0.5, to overlap the trigger.
        player.AddComponent<Collider>();
        GameObject des = Thing("Des", "des", 0, -3, 0.5f);
        des.GetComponent<Collider>().isTrigger = true;
        Seconds(0.125f);
        Assert.False(PLayerFireController.isDone);
        // At z -2.5 the spheres are 0.5 apart, less than 0.5 + 0.5, so they overlap; at the origin
        // they were 3 apart.
        player.transform.position = new Vector3(0, 0, -2.5f);
        Seconds(0.125f);
        Assert.True(PLayerFireController.isDone);
        Assert.True(des == null);
    }

    [Fact]
    public void AKilledAnimalCountsRaisesBloodLifeAndLeavesItsEffect()
    {
        GameObject prefab = GameplayScene.Animal(GameplayScene.Effect());
        AnimalController animal = ((GameObject)Object.Instantiate(prefab, new Vector3(5, 0, 5), Quaternion.identity)).GetComponent<AnimalController>();
        Seconds(0.125f);
        // Zero lives is enough; the next frame removes the animal.
        animal.lives = 0;
        Seconds(0.125f);
        Assert.True(animal == null);
        Assert.Equal(1, TimeController.animalCounter);
        // bloodLife started at 0 in SceneTest, so the kill adds 0.4.
        Near(0.4f, PlayerHealthSystem.bloodLife);
        Near(new Vector3(5, 0, 5), manager.GetComponentsInChildren<Transform>()[1].position);
    }

    [Fact]
    public void ReturnFiresAnEnemyBulletForwardAtMostOnceEveryHalfSecond()
    {
        GameObject gun = Thing("Gun", "Untagged", 0, 0);
        // A 90 degree turn about y points the gun's forward along world +x.
        gun.transform.rotation = Quaternion.Euler(0, 90, 0);
        EnemybulletShooter shooter = gun.AddComponent<EnemybulletShooter>();
        shooter.spawner = GameplayScene.Thing("Spawner", "Untagged", new Vector3(0, 1, 1), 0, gun).transform;
        GameObject bullet = Engine.Prefab("EnemyBullet");
        // Without gravity, the fired copy keeps the velocity it is given, so that velocity can be
        // checked exactly.
        bullet.AddComponent<Rigidbody>().useGravity = false;
        shooter.bullet = bullet.transform;
        // Five frames pass before the first press; a press counts only in its own frame.
        Seconds(0.625f);
        Engine.KeyDown("return");
        Seconds(0.125f);
        Rigidbody[] fired = GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null).ToArray();
        Assert.Single(fired);
        Near(new Vector3(100, 0, 0), fired[0].velocity);
        // A press one frame after a shot is refused.
        Engine.KeyDown("return");
        Seconds(0.125f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "EnemyBullet(Clone)");
        // Half a second later a press fires again, making two bullets.
        Seconds(0.5f);
        Engine.KeyDown("return");
        Seconds(0.125f);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "EnemyBullet(Clone)"));
    }

    [Fact]
    public void TheCameraShakesAlongItsOwnZWithAShrinkingSwingWhileTheDurationLasts()
    {
        GameObject camera = Thing("Camera", "Untagged", 0, 0);
        // Facing +x, the camera's own z axis is world x, so the swing shows up in position.x.
        camera.transform.rotation = Quaternion.Euler(0, 90, 0);
        camera.AddComponent<CameraShake>().setShake(2);
        CameraShake.Shakeduration = 1;
        float[] swings = new float[4];
        for (int i = 0; i < 4; i++)
        {
            Seconds(0.125f);
            swings[i] = camera.transform.position.x;
        }
        // Swings alternate between an offset and rest, the offset dropping from 2 to 1.94.
        Assert.Equal(new[] { 2, 0, 1.94f, 0 }, swings.Select(x => (float)System.Math.Round(x, 3)));
        // Four frames of 0.125 s took 0.2 off the duration of 1.
        Near(0.8f, CameraShake.Shakeduration);
        Seconds(3);
        Vector3 rest = camera.transform.position;
        // Once the duration is spent, the position no longer changes.
        Seconds(1);
        Assert.Equal(rest, camera.transform.position);
    }

    [Fact]
    public void EffectsGoAfterThreeSecondsAndAnimalsAfterTheirDestroyTime()
    {
        GameObject effect = Thing("Effect", "Untagged", 0, 0);
        effect.AddComponent<destroy>();
        GameObject corpse = Thing("Corpse", "Untagged", 0, 0);
        // Eight frames reach exactly 1 s, which is not yet enough; the ninth frame removes the
        // corpse.
        corpse.AddComponent<destroyAnimal>().destroyTime = 1;
        Seconds(1);
        Assert.True(corpse != null);
        Seconds(0.125f);
        Assert.True(corpse == null && effect != null);
        // At 3.125 s the effect is gone.
        Seconds(2);
        Assert.True(effect == null);
    }

    [Fact]
    public void ATyreTurnsNineDegreesAboutItsOwnXAxisEachFrame()
    {
        GameObject tyre = Thing("Tyre", "Untagged", 0, 0);
        // Facing +x, the tyre's own x axis is world -z.
        tyre.transform.rotation = Quaternion.Euler(0, 90, 0);
        tyre.AddComponent<tyrerotate>();
        // Ten frames of half a second; the quarter turn expected here comes from 9 degrees a
        // frame, not a rate per second.
        Engine.Step(0.5f, 10);
        Near(new Vector3(0, -1, 0), tyre.transform.forward);
    }

    [Fact]
    public void TheFirstEne1ToEnterBecomesTheSharedTargetAndAnyOtherTagClearsIt()
    {
        // A trigger of radius 1 at the origin; all three others start well outside it.
        GameObject zone = Thing("Zone", "Untagged", 0, 0, 1);
        zone.GetComponent<Collider>().isTrigger = true;
        zone.AddComponent<TargetDefiner>();
        GameObject first = Thing("First", "ene1", 5, 0, 0.5f);
        GameObject second = Thing("Second", "ene1", -5, 0, 0.5f);
        GameObject other = Thing("Other", "Untagged", 0, 5, 0.5f);
        Seconds(0.125f);
        Assert.Null(TargetDefiner.target);
        first.transform.position = Vector3.zero;
        Seconds(0.125f);
        Assert.Equal(first, TargetDefiner.target);
        // A second ene1 entering does not replace the first.
        second.transform.position = Vector3.zero;
        Seconds(0.125f);
        Assert.Equal(first, TargetDefiner.target);
        // An Untagged body entering clears the shared target.
        other.transform.position = Vector3.zero;
        Seconds(0.125f);
        Assert.Null(TargetDefiner.target);
    }
}
