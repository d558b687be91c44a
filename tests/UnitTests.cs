/*
 * Scene tests for single units and their projectiles. They cover Shooter targeting, walking,
 * attacking and dying, the score and kill counters, and helper and lookAtPlayer movement. They
 * also cover the Arrow, bulletCollision and CollisionDetection hit rules. Each test shares the
 * constructor's game manager and effect prefab, places tagged objects with Thing, Dummy or Spawn
 * and advances time with Seconds or Engine.Step. It then asserts positions, flags and counters
 * read straight from the components.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UnitTests : SceneTest
{
    readonly GameObject manager, effect;

    public UnitTests()
    {
        // Score, kill counters, PlayerHealthSystem and the death effects are all read from this
        // manager object.
        manager = GameplayScene.GameManager(4);
        effect = GameplayScene.Effect();
    }

    [Fact]
    public void AUnitWalksToItsTargetAndDrainsItsLivesWhileTheHealthBarShowsThem()
    {
        Shooter knight = Dummy("Knight", 0);
        Shooter enemy = Spawn("Enemy", "Knight", 20);
        // For the first 3 seconds the knight is untouched: lives stay at 1000 and the health bar
        // stays hidden.
        Seconds(3);
        GameObject health = knight.transform.Find("Health").gameObject;
        Assert.False(health.activeSelf);
        Assert.Equal(1000, knight.lives);
        Seconds(1);
        // The enemy started 20 away on +x, so it must stop 3 short of the knight and face -x.
        Near(3, Vector3.Distance(enemy.transform.position, knight.transform.position));
        Near(new Vector3(-1, 0, 0), enemy.transform.forward);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Attacking"));
        float lives = knight.lives;
        Assert.InRange(lives, 990, 999.9f);
        Seconds(1);
        // One more second drains 10 lives, so the drain is about 10 per second.
        Near(lives - 10, knight.lives);
        Assert.True(health.activeSelf);
        Near(knight.lives, health.transform.Find("Healthbar").GetComponent<Slider>().value, 1.25f);
        // The bar faces along the camera-to-knight direction, within 0.05 per component.
        Near((knight.transform.position - Camera.main.transform.position).normalized, health.transform.forward, 0.05f);
    }

    [Fact]
    public void AnEnemyAtTheBaseDrainsLifeUnlessBehindTheHouseOrTheBaseIsGone()
    {
        GameObject playerBase = Thing("PlayerBase", "Castle", 0, 0, 2);
        Shooter enemy = Spawn("Enemy", "Knight", 10);
        PlayerHealthSystem health = manager.GetComponent<PlayerHealthSystem>();
        Seconds(2);
        Assert.True(enemy.isPlayerHitted);
        Seconds(2);
        float life = health.Life;
        Assert.InRange(life, 99.8f, 99.99f);
        Seconds(2);
        // Two seconds cost 0.1 of Life, about 0.05 per second.
        Near(life - 0.1f, health.Life, 0.001f);
        // The flag is static, so it is set back to false before the base is disabled. That keeps
        // the next step about the missing base alone.
        FireController.behiendTheHouse = true;
        Seconds(1);
        Near(life - 0.1f, health.Life, 0.001f);
        FireController.behiendTheHouse = false;
        playerBase.SetActive(false);
        Seconds(1);
        Assert.False(enemy.isPlayerHitted);
        Near(life - 0.1f, health.Life, 0.001f);
        Assert.True(enemy.GetComponent<Animator>().GetBool("canidle"));
    }

    [Fact]
    public void DeadUnitsScoreAndCountByKindAndLeaveTheirEffectUnderGameManager()
    {
        Thing("PlayerBase", "Castle", 50, 0, 2);
        // Every unit targets the tag Nobody, which no object carries, so the enemy falls back to
        // the PlayerBase at x = 50.
        Shooter enemy = Spawn("Enemy", "Nobody", 0);
        Shooter police = Spawn("Police", "Nobody", 10);
        police.amIPolice = true;
        police.lives = 0.5f;
        Shooter tank = Spawn("Tank", "Nobody", 20);
        tank.isMayPlayerisTank = true;
        tank.lives = 0.5f;
        Shooter helper = Spawn("Knight", "Nobody", 30);
        helper.amIPlayerHelper = true;
        helper.lives = 0.5f;
        Thing("Player", "Player", 30, 0);
        Seconds(0.125f);
        enemy.ApplyDamage(29.5f);
        // The 29.5 damage leaves 0.5 lives, so the enemy is still alive at this point.
        Assert.Equal(0.5f, enemy.lives);
        Assert.Equal("PlayerBase", enemy.targetName);
        Seconds(0.125f);
        // All four units with 0.5 lives must be gone after one more 0.125-second step.
        Assert.True(enemy == null && police == null && tank == null && helper == null);
        // Four units die, but the expected score is 3, the enemy counter 2 and the police counter
        // 1.
        Assert.Equal(3, manager.GetComponent<ScoreMeter>().score);
        Assert.Equal(2, CustomContoller.enemyCounter);
        Assert.Equal(1, TimeController.policeCounter);
        Transform[] effects = manager.GetComponentsInChildren<Transform>();
        // Index 0 is the manager's own transform, so the five entries are the manager plus four
        // effect objects. The tank's effect is expected 2 units above its spawn at (20, 0, 0).
        Assert.Equal(5, effects.Length);
        Assert.Equal("DieEffect(Clone)", effects[1].name);
        Near(new Vector3(20, 2, 0), effects[2].position);
        Near(new Vector3(30, 0, 0), effects[3].position);
        Seconds(3.25f);
        // After 3.25 more seconds every effect is removed, leaving only the manager's transform.
        Assert.Single(manager.GetComponentsInChildren<Transform>());
    }

    [Fact]
    public void TheNearestTargetIsTakenAndKeptWithin52AndPoliceAreNeverTaken()
    {
        Thing("First", "Knight", 30, 0);
        GameObject nearest = Thing("Nearest", "Knight", 20, 0);
        Thing("Police(Clone)", "Police", 5, 0);
        GameObject officer = Thing("Officer", "Police", -20, 0);
        Shooter enemy = Spawn("Enemy", "Knight", 0);
        Shooter hunter = Spawn("Enemy", "Police", 0);
        enemy.minAttackDistance = hunter.minAttackDistance = 0;
        Seconds(0.125f);
        // The Knight at 20 is picked over the one at 30. The hunter skips the Police(Clone) at 5
        // and takes the officer at -20, though the officer is farther away.
        Assert.Equal(nearest.transform, enemy.currentTarget);
        Assert.Equal(officer.transform, hunter.currentTarget);
        GameObject nearer = Thing("Nearer", "Knight", 5, 0);
        Seconds(0.125f);
        // A nearer knight appearing at 5 does not replace a target that is already held.
        Assert.Equal(nearest.transform, enemy.currentTarget);
        nearest.transform.position = new Vector3(60, 0, 0);
        Seconds(0.125f);
        // At 60 the old target is beyond the 52 in the test name, so the enemy switches to the
        // knight at 5.
        Assert.Equal(nearer.transform, enemy.currentTarget);
    }

    [Fact]
    public void AHelperFollowsThePlayerFasterWhenFarAndIdlesBesideIt()
    {
        GameObject player = Thing("Player", "Player", 150, 0);
        Shooter helper = Spawn("Knight", "Enemy", 0);
        helper.amIPlayerHelper = true;
        Seconds(1);
        Near(20, helper.transform.position.x);
        Assert.False(helper.GetComponent<Animator>().GetBool("canidle"));
        player.transform.position = new Vector3(60, 0, 0);
        Seconds(1);
        // The helper covers 20 units in the first second while the player is 150 away. It covers
        // only 10 once the player is 60 away, then settles 3 short of the player.
        Near(30, helper.transform.position.x);
        Seconds(5);
        Assert.True(helper.GetComponent<Animator>().GetBool("canidle"));
        Assert.InRange(helper.transform.position.x, 57, 57.02f);
    }

    [Fact]
    public void ALookAtPlayerUnitRunsToThePlayerStopsOnceAndRunsAgainWhenItMovesOff()
    {
        GameObject player = Thing("Player", "Player", 150, 0);
        GameObject follower = Thing("Follower", "Untagged", 0, 0);
        follower.AddComponent<NavMeshAgent>().stoppingDistance = 15;
        Animator animator = follower.AddComponent<Animator>();
        follower.AddComponent<lookAtPlayer>();
        Seconds(1);
        Near(20, follower.transform.position.x);
        Assert.True(animator.GetBool("isRunning"));
        Seconds(2);
        float x = follower.transform.position.x;
        Seconds(1);
        // After the first 3 seconds the follower moves about 10 per second, against 20 in the
        // first second.
        Near(x + 10, follower.transform.position.x);
        Seconds(10);
        // 135 is the player's x of 150 minus the stopping distance of 15.
        Near(135, follower.transform.position.x);
        Assert.False(animator.GetBool("isRunning"));
        Near(new Vector3(1, 0, 0), follower.transform.forward);
        animator.SetBool("isRunning", true);
        Seconds(1);
        // While the player stays put, a manually set isRunning of true is not cleared.
        Assert.True(animator.GetBool("isRunning"));
        player.transform.position = new Vector3(300, 0, 0);
        animator.SetBool("isRunning", false);
        Seconds(0.125f);
        // Moving the player away turns isRunning back on within 0.125 seconds.
        Assert.True(animator.GetBool("isRunning"));
    }

    [Fact]
    public void AnArcherFiresNearTheEndOfEachLoopAndItsArrowArcsOntoTheTarget()
    {
        Shooter knight = Dummy("Knight", 0, 9.7f);
        Shooter archer = Spawn("Enemy", "Knight", 0);
        archer.GetComponent<NavMeshAgent>().stoppingDistance = 10;
        GameplayScene.Fire(archer, false);
        // No arrow exists after 90 steps of 0.01 seconds, and one exists after 100.
        Engine.Step(0.01f, 90);
        Assert.Null(GameObject.Find("Arrow(Clone)"));
        Engine.Step(0.01f, 10);
        Arrow arrow = GameObject.Find("Arrow(Clone)").GetComponent<Arrow>();
        Assert.Equal(archer.gameObject, arrow.arrowOwner);
        Assert.Equal(archer.gameObject, GameObject.Find("AnimationArrow(Clone)").GetComponent<bulletCollision>().arrowOwner);
        // The expected forward speed is 105 × 9.7 × 0.02, about 20.37. Here 9.7 is the same value
        // passed to Dummy for the knight.
        Near(105 * 9.7f * 0.02f, arrow.GetComponent<Rigidbody>().velocity.z);
        Assert.True(arrow.GetComponent<Rigidbody>().velocity.y > 0);
        Engine.Step(0.01f, 80);
        Assert.Equal(knight.transform, arrow.transform.parent);
        Assert.True(arrow.GetComponent<Rigidbody>().isKinematic);
        // After the hit the arrow is parented to the knight and kinematic. A second arrow follows
        // after 30 more steps.
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Arrow(Clone)");
        Engine.Step(0.01f, 30);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Arrow(Clone)"));
    }

    [Fact]
    public void ATankFiresOnlyWhenItsRayHitsSomethingThatIsNoGunShop()
    {
        Shooter knight = Dummy("Knight", 0, 5);
        knight.GetComponent<Collider>().radius = 2;
        Shooter tank = Spawn("Enemy", "Knight", 0);
        tank.GetComponent<NavMeshAgent>().stoppingDistance = 10;
        GameplayScene.Fire(tank, true);
        GameObject shop = Thing("Shop", "gunShop", 0, 3, 0.5f);
        // The shop is set between the tank and the knight at z = 5, so its gunShop tag is what
        // blocks the shot. The shot comes only once the shop is destroyed.
        shop.transform.position = new Vector3(0, 1, 3);
        Engine.Step(0.01f, 100);
        Assert.Null(GameObject.Find("Arrow(Clone)"));
        Assert.True(FireController.behiendTheHouse);
        Object.Destroy(shop);
        Engine.Step(0.01f, 100);
        Assert.NotNull(GameObject.Find("Arrow(Clone)"));
    }

    [Fact]
    public void ArrowsStickInEnemiesAndKnightsButNotTheirOwnerAndGoOnTheGroundOrAfterFiveSeconds()
    {
        GameObject prefab = GameplayScene.Fire(GameplayScene.Unit("Archer", "Enemy", "Knight", effect), false).arrow;
        GameObject knight = Thing("Knight", "Knight", 0, 5, 1);
        GameObject owner = Thing("Owner", "Enemy", 10, 5, 1);
        Thing("Ground", "Battle ground", 20, 5, 1);
        Arrow[] arrows = new Arrow[4];
        // Lane x = 0 meets the knight, 10 the arrow's owner, 20 the ground and 30 nothing. Every
        // arrow flies +z at 10 with gravity off.
        for (int lane = 0; lane < 4; lane++)
        {
            arrows[lane] = ((GameObject)Object.Instantiate(prefab, new Vector3(10 * lane, 0, 0), Quaternion.identity)).GetComponent<Arrow>();
            arrows[lane].GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
            arrows[lane].GetComponent<Rigidbody>().useGravity = false;
        }
        arrows[1].arrowOwner = owner;
        Seconds(1);
        Assert.Equal(knight.transform, arrows[0].transform.parent);
        Assert.Equal(0, arrows[0].GetComponent<Rigidbody>().velocity.z);
        knight.transform.position += new Vector3(0, 0, 3);
        // The stuck arrow is a child of the knight, so moving the knight by 3 carries the arrow
        // with it straight away.
        Assert.True(arrows[0].transform.position.z > 6);
        Assert.Null(arrows[1].transform.parent);
        Assert.True(arrows[1].transform.position.z > 9);
        Assert.True(arrows[2] == null);
        Assert.True(arrows[3] != null);
        Seconds(4.25f);
        // By 5.25 seconds the free-flying arrow in lane 30 is gone as well.
        Assert.True(arrows[0] == null && arrows[1] == null && arrows[3] == null);
    }

    [Fact]
    public void AnimationArrowsFlyTenUnitsAFrameAndGoOnAPlayerOrKnightThatIsNotTheirOwner()
    {
        GameObject prefab = GameplayScene.Fire(GameplayScene.Unit("Archer", "Enemy", "Knight", effect), false).animationArrow;
        Thing("Player", "Player", 0, 30, 1);
        GameObject knight = Thing("Knight", "Knight", 10, 30, 1);
        bulletCollision[] bullets = new bulletCollision[3];
        // Lane x = 0 meets the player, 10 the knight and 20 nothing; lane 1's owner is that
        // knight.
        for (int lane = 0; lane < 3; lane++)
        {
            bullets[lane] = ((GameObject)Object.Instantiate(prefab, new Vector3(10 * lane, 0, 0), Quaternion.identity)).GetComponent<bulletCollision>();
        }
        bullets[1].arrowOwner = knight;
        Seconds(0.125f);
        Near(new Vector3(20, 0, 10), bullets[2].transform.position);
        Seconds(0.25f);
        Assert.True(bullets[0] == null);
        // The arrow owned by the knight passes it, and the empty lane has nothing to hit. Both are
        // removed by the end of the next 5 seconds.
        Assert.True(bullets[1] != null && bullets[2] != null);
        Seconds(5);
        Assert.True(bullets[1] == null && bullets[2] == null);
    }

    [Fact]
    public void AnObjectHitByABulletGoesEightTenthsOfASecondLater()
    {
        GameObject target = Thing("Target", "Untagged", 0, 0, 1);
        target.AddComponent<CollisionDetection>();
        Thing("Rock", "Untagged", 1, 0, 0.5f);
        GameObject bullet = Thing("Bullet", "Bullet", 5, 0, 0.5f);
        Rigidbody body = bullet.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.velocity = new Vector3(-10, 0, 0);
        // The target must still exist at 1.125 seconds and be gone at 1.25 seconds.
        Seconds(1.125f);
        Assert.True(target != null);
        Seconds(0.125f);
        Assert.True(target == null);
    }
}
