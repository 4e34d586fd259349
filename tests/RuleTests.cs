/*
 * Plays scenes through a test driver: each test starts a level with Game.Start, advances it with
 * Do commands, and moves, collects or spawns objects with helpers from JobTests. Then it asserts
 * on the player, the enemy or the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static JobTests;

/// <summary>The rules and branches of src/ that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Looked up again on every read, so after each Game.Start it refers to that scene's enemy.
    /// </summary>
    static EnemyScript Enemy => Find("Enemy").GetComponent<EnemyScript>();

    [Fact]
    public void EnemyHealthIsSetByScene()
    {
        foreach (var (scene, health) in new[] { (1, 10f), (2, 15f), (3, 20f) })
        {
            Game.Start(scene);
            Do("wait 1");
            Assert.Equal(health, Enemy.enemyHealth);
        }
        Game.Start(4);
        // Read before the wait, so scene 4 must keep the health it started with.
        float inspector = Enemy.enemyHealth;
        Do("wait 1");
        Assert.Equal(inspector, Enemy.enemyHealth);
    }

    [Fact]
    public void EndingRewardsGoByNameInLevelsOnlyAndTheLastPortalLeadsNowhere()
    {
        Game.Start(1);
        Do("wait 2");
        var jump = Player.playerJumpForce;
        Collect(Find("ParkourEnding"));
        // In scene 1 the ending changes neither jump nor double jump, and the player is not at the
        // origin.
        Assert.Equal((jump, 0f), (Player.playerJumpForce, Player.playerDoubleJumpForce));
        Assert.NotEqual(Vector3.zero, At("Player"));

        foreach (var scene in new[] { 2, 3, 4 })
        {
            Game.Start(scene);
            Do("wait 2");
            (var speed, jump) = (Player.playerSpeed, Player.playerJumpForce);
            // A speed-arena win alone leaves the player at x = 0.
            Collect(Object.Instantiate(Find("SpeedArena").GetComponent<SpeedArenaGame>().arenaWin, new Vector3(30, 0), Quaternion.identity));
            Assert.Equal(0, At("Player").x);
            Collect(Object.Instantiate(Find("ArenaTrigger").GetComponent<ArenaStartScript>().arenaWin, new Vector3(30, 0), Quaternion.identity));
            // Only the arena win adds 3 to speed and sets health to 8.
            Assert.Equal((speed + 3, 8), (Player.playerSpeed, Player.playerHealth));
            // Scene 2 has no parkour ending to check; scenes 3 and 4 expect jump + 3.
            if (scene == 2) continue;
            Collect(Find("ParkourEnding"));
            Assert.Equal(jump + 3, Player.playerJumpForce);
        }

        // The loop ends in scene 4, so the build index must stay 4.
        Collect(Find("advancePortal"));
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void EnemyBulletPassesThroughEnemiesAndGoesAfterSixSeconds()
    {
        Game.Start(1);
        Do("wait 1");
        var bullet = Object.Instantiate(Enemy.bulletOB, new Vector3(100, 0), Quaternion.identity);
        Do("wait 250");
        Assert.Contains(bullet, Engine.objects);
        // A bullet spawned at x = 100 must still exist and lie over a unit left of Dest1.
        Assert.True(bullet.transform.position.x < At("Dest1").x - 1);
        Do("wait 60");
        Assert.DoesNotContain(bullet, Engine.objects);
    }

    [Fact]
    public void BoxAndArenaTriggersActOnlyOnce()
    {
        Game.Start(1);
        Do("wait 1");
        foreach (var trigger in new[] { "BoxTrigger", "ArenaTrigger", "BoxTrigger", "ArenaTrigger" })
        {
            Put("Player", At(trigger).x);
            Do("wait 2");
            // Moving to x = 50 between visits makes each visit a fresh entry into the trigger.
            Put("Player", 50);
            Do("wait 2");
        }
        Assert.NotNull(Find("Box"));
        Do("wait 200");
        Assert.Equal(0, Find("ArenaTrigger").GetComponent<ArenaStartScript>().totalEnemies);
    }

    [Fact]
    public void HoldingDownBlocksRunningAndJumping()
    {
        Game.Start(1);
        Do("wait 2", "hold DownArrow RightArrow", "wait 20");
        Assert.Equal(0, At("Player").x);
        Assert.InRange(At("Player").y, -0.05f, 0.05f);
    }
}
