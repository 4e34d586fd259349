/*
 * Drives the example game through Game.Command strings and Engine.Frame, then checks scripts'
 * fields, positions, texts and the loaded scene after set numbers of frames. Each test begins with
 * Game.Start, which reloads a scene from scratch, but the engine's lists, Input and Application
 * are static, so parallel runs are turned off for the assembly. Time is counted in frames of 0.02
 * s, so 'wait 50' is one second. Find, At, Put and Text go through GameObject.Find, which skips
 * inactive objects, so a hidden object reads as null.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, each through the scenes the example builds, keys and frames.</summary>
public class JobTests
{
    /// <summary>
    /// Commands run straight through Game.Command, so a bad one throws into the test instead of
    /// being printed as in Main.
    /// </summary>
    internal static void Do(params string[] commands)
    {
        foreach (var c in commands) Game.Command(c);
    }

    internal static GameObject Find(string name) => GameObject.Find(name);

    internal static PlayerMovement Player => Find("Player").GetComponent<PlayerMovement>();

    internal static Vector3 At(string name) => Find(name).transform.position;

    /// <summary>
    /// Moves the object at once through its transform; a body's velocity is left as it was.
    /// </summary>
    internal static void Put(string name, float x, float y = 0) => Find(name).transform.position = new Vector3(x, y);

    internal static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;

    /// <summary>
    /// Counts inactive objects too, but not prefabs, and drops a destroyed object only at the end
    /// of the frame that removes it.
    /// </summary>
    internal static int Count(string name) => Engine.objects.Count(o => o.name == name);

    /// <summary>Puts the player on the thing and presses E there.</summary>
    internal static void Collect(GameObject thing)
    {
        // Two frames let Physics2D report the overlap before E is held for one frame, then one
        // more frame runs.
        Player.transform.position = thing.transform.position;
        Do("wait 2", "press E", "wait 1");
    }

    internal static GameObject RunUntil(Func<GameObject> found, int frames = 400)
    {
        // Runs frames until found gives an object or the frames run out (400, or 8 s, by default)
        // and returns found's last result, which may be null; callers return any non-null object,
        // such as the player, as a done signal.
        for (; frames > 0 && found() == null; frames--) Engine.Frame();
        return found();
    }

    [Fact]
    public void MenuStartsTheTutorialAndQuitEndsTheProgram()
    {
        Game.Start(0);
        Do("click Menu startGame", "wait 1");
        Assert.Equal("TutorialScene", SceneManager.GetActiveScene().name);

        // Main restarts scene 0 itself; build index 0 holds afterwards only because the loop stops
        // before the startGame line is read.
        Console.SetIn(new StringReader("click Menu quiteApplication\nclick Menu startGame\nwait 1\n"));
        Game.Main();
        Assert.True(Application.quitCalled);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ArrowsRunFlipAndSetTheAnimatorSpeed()
    {
        Game.Start(1);
        Do("hold RightArrow", "wait 30");
        var body = Find("Player").GetComponent<Rigidbody2D>();
        // At the tutorial speed of 800, checked in the stats test, this range is 14.4 to 16, as
        // 800 × 0.02 = 16.
        Assert.InRange(body.velocity.x, 0.9f * Player.playerSpeed * Time.deltaTime, Player.playerSpeed * Time.deltaTime);
        Assert.Equal(1, Find("Player").transform.localScale.x);
        Assert.Equal(1, Find("Player").GetComponent<Animator>().GetFloat("Speed"));

        Do("release RightArrow", "hold LeftArrow", "wait 30");
        Assert.True(body.velocity.x < 0);
        Assert.Equal(-1, Find("Player").transform.localScale.x);

        Do("release LeftArrow", "wait 300");
        // Ground friction in PushOut takes 0.4 × 9.81 × 0.02 ≈ 0.078 off the x speed each frame,
        // so friction alone stops a speed of 16 in about 204 frames, inside the 300 waited.
        Assert.Equal(0, body.velocity.x);
        Assert.Equal(0, Find("Player").GetComponent<Animator>().GetFloat("Speed"));
    }

    [Fact]
    public void UpJumpsLandsOnGroundAndDoubleJumpsOnceGranted()
    {
        Game.Start(1);
        // Two frames let Start run and the player settle before the one-frame jump press.
        Do("wait 2", "press UpArrow", "wait 5");
        var body = Find("Player").GetComponent<Rigidbody2D>();
        Assert.True(At("Player").y > 0.5f);
        float falling = body.velocity.y;
        Do("press UpArrow");
        // Gravity scale 3 takes 9.81 × 3 × 0.02 ≈ 0.59 off the vertical speed each frame, so the
        // speed must fall when the press adds no lift.
        Assert.True(body.velocity.y < falling);
        Do("wait 100");
        // The player's 1-high box rests on the ground's top at y -0.5, so its centre settles at y
        // 0.
        Assert.InRange(At("Player").y, -0.05f, 0.05f);
        Assert.Equal(0, body.velocity.y);

        // Setting both fields grants the double jump directly, as the parkour ending is expected
        // to do in a later test.
        Player.playerDoubleJumpForce = Player.playerJumpForce;
        Player.doubleJumpAvalible = true;
        Do("press UpArrow", "wait 5");
        float before = At("Player").y;
        Do("press UpArrow");
        Assert.True(body.velocity.y > Player.playerDoubleJumpForce - 1);
        Assert.False(Player.doubleJumpAvalible);
        Do("wait 100");
        Assert.True(At("Player").y < before && Player.doubleJumpAvalible);

        // Holding UpArrow makes GetKeyDown true only in its first frame; the test expects holding
        // not to use up the double jump, while the fresh press after releasing does.
        Do("hold RightArrow", "hold UpArrow", "wait 5");
        Assert.True(Player.doubleJumpAvalible);
        Do("release UpArrow", "wait 1", "press UpArrow");
        Assert.False(Player.doubleJumpAvalible);
    }

    [Fact]
    public void StatsAreFixedInTheTutorialRolledInLevelsAndShownAfterADelay()
    {
        Game.Start(1);
        Do("wait 10");
        Assert.Equal((800f, 5f, 13f), (Player.playerSpeed, Player.playerDamage, Player.playerJumpForce));
        // Empty at frame 10 and filled by frame 20, so the text appears between 0.2 and 0.4 s of
        // game time.
        Assert.Equal("", Text("StatsText"));
        Do("wait 10");
        Assert.StartsWith("Attack: 5\nSpeed: 8\nJump: 13\n", Text("StatsText"));

        Game.Start(2);
        Do("wait 20");
        Assert.InRange(Player.playerSpeed, 700, 900);
        Assert.InRange(Player.playerDamage, 2, 5);
        Assert.InRange(Player.playerJumpForce, 10, 20);
        // Speed is shown rounded and divided by 100: a rolled 853.6 rounds to 854 and reads 8.54,
        // and the tutorial's 800 reads 8.
        Assert.Contains("Speed: " + Mathf.Round(Player.playerSpeed) / 100f, Text("StatsText"));
    }

    [Fact]
    public void SpaceFiresOneBulletAtATimeAndSpawnsAParticleThatGoes()
    {
        Game.Start(1);
        Do("wait 2", "press LeftArrow", "press Space");
        Assert.Equal(1, Count("PlayerBullet"));
        // One JumpParticle copy is expected per Space press, even when no bullet fires, hence 2
        // after the second press.
        Assert.Equal(1, Count("JumpParticle"));
        Assert.False(Player.canFire);
        float x = At("PlayerBullet").x;
        Do("press Space", "wait 10");
        Assert.Equal(1, Count("PlayerBullet"));
        Assert.Equal(2, Count("JumpParticle"));
        Assert.True(At("PlayerBullet").x < x);

        Do("wait 30");
        // Particles live 0.5 s, or 25 frames, so both are gone 40 frames after the second press.
        Assert.Equal(0, Count("JumpParticle"));
        Do("wait 260");
        Assert.Equal(0, Count("PlayerBullet"));
        Assert.True(Player.canFire);
        Do("press Space");
        Assert.Equal(1, Count("PlayerBullet"));
    }

    [Fact]
    public void PShowsThePauseSprite()
    {
        Game.Start(1);
        var renderer = Find("Player").GetComponent<SpriteRenderer>();
        var before = renderer.sprite;
        Do("wait 1", "press P");
        Assert.NotSame(before, renderer.sprite);
        Assert.Equal("pause", renderer.sprite.name);
    }

    [Fact]
    public void FallingAndEnemiesCostHealthAndZeroHealthLoadsTheMenu()
    {
        Game.Start(1);
        Do("wait 2");
        // Touching the enemy is expected to cost one health, from 5 to 4.
        Put("Player", At("Enemy").x, 0);
        Do("wait 2");
        Assert.Equal(4, Player.playerHealth);

        // At x -20 the player is past the ground's left end at x -15 and falls onto DeathFall,
        // whose top is at y -19; with gravity scale 3 that takes about 56 frames, well within 150.
        Put("Player", -20, 0);
        Do("wait 150");
        Assert.Equal(3, Player.playerHealth);
        Assert.InRange(At("Player").x, -0.5f, 0.5f);
        Assert.Equal("3/5", Text("HealthText"));

        // With one health left, the next fall reaches 0 and the menu, index 0, is expected to
        // load.
        Player.playerHealth = 1;
        Put("Player", -20, 0);
        Do("wait 150");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ECollectsTheGearShowingItsCanvasAndTheEndGoalLoadsScene2()
    {
        Game.Start(1);
        Do("wait 2");
        Put("Player", At("Gear").x, 0);
        Do("wait 2");
        Assert.NotNull(Find("Gear"));
        // The gear stays until E is pressed on it; afterwards Find must miss the gear and see its
        // canvas, which was inactive.
        Do("press E");
        Assert.Null(Find("Gear"));
        Assert.NotNull(Find("GearCanvas"));

        Collect(Find("EndGoal"));
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void EnemyPatrolsBetweenItsDestinations()
    {
        Game.Start(1);
        var seen = new System.Collections.Generic.HashSet<float>();
        // 240 frames are 4.8 s; the enemy must face both ways while staying within 1 unit of Dest1
        // at 36 and Dest2 at 44.
        for (int i = 0; i < 240; i++)
        {
            Do("wait 1");
            seen.Add(Find("Enemy").transform.localScale.x);
            Assert.InRange(At("Enemy").x, At("Dest1").x - 1, At("Dest2").x + 1);
        }
        Assert.Equal(new[] { -1f, 1f }, seen.OrderBy(s => s));
    }

    [Fact]
    public void EnemyFacesAndShootsAPlayerInSightEveryShootDelay()
    {
        Game.Start(1);
        Do("wait 1");
        GameObject first = null, second = null;
        float shot = 0;
        for (int i = 0; i < 300 && second == null; i++)
        {
            // Keeping the player 5 units left every frame puts it inside the enemy's 12 by 3
            // trigger, and the enemy must face left, scale -1, when it fires.
            Put("Player", At("Enemy").x - 5);
            Do("wait 1");
            var bullet = Find("EnemyBullet");
            if (first == null && bullet != null)
            {
                (first, shot) = (bullet, Time.time);
                Assert.Equal(-1, Find("Enemy").transform.localScale.x);
            }
            else if (bullet != null && bullet != first) second = bullet;
        }
        Assert.NotNull(second);
        // The second bullet must come no sooner than shootDelay after the first.
        Assert.True(Time.time - shot >= Find("Enemy").GetComponent<EnemyScript>().shootDelay);
    }

    [Fact]
    public void PlayerBulletsCostTheEnemyPlayerDamageUntilItDiesWithParticles()
    {
        Game.Start(1);
        Do("wait 1");
        var enemy = Find("Enemy").GetComponent<EnemyScript>();
        Put("Player", At("Enemy").x - 3, 0);
        Do("press Space");
        // canFire turning true again is the sign that the bullet has gone; the player object only
        // serves as a non-null result.
        RunUntil(() => Player.canFire ? Find("Player") : null);
        Assert.Equal(10 - Player.playerDamage, enemy.enemyHealth);
        Do("press Space");
        RunUntil(() => Find("Enemy") == null ? Find("Player") : null);
        Assert.NotNull(Find("DeathParticles"));
    }

    [Fact]
    public void EnemyBulletFliesToThePlayersSideAndGoesOnAHit()
    {
        Game.Start(1);
        Do("wait 95");
        // Five units right, within the enemy's trigger, so the next bullet must move toward larger
        // x.
        Put("Player", At("Enemy").x + 5, 0);
        var bullet = RunUntil(() => Find("EnemyBullet"));
        float x = bullet.transform.position.x;
        Do("wait 3");
        Assert.True(bullet.transform.position.x > x);
        RunUntil(() => Find("EnemyBullet") == null ? Find("Player") : null, 50);
        Assert.Null(Find("EnemyBullet"));
        Assert.True(Player.playerHealth < 5);
    }

    [Fact]
    public void ArenaRaisesItsWallSpawnsEnemiesCountsDownAndPlacesTheWin()
    {
        Game.Start(1);
        Do("wait 1");
        var arena = Find("ArenaTrigger").GetComponent<ArenaStartScript>();
        Put("Player", At("ArenaTrigger").x, 0);
        Do("wait 2");
        Assert.NotNull(Find("ArenaWall"));
        Assert.Equal("3/3", Text("ArenaCounter"));
        // Fifty frames are one second, the arena's timeDeffer; the counter must drop from 3/3 to
        // 2/3.
        Do("wait 50");
        Assert.Equal("2/3", Text("ArenaCounter"));
        // The patrol enemy at x 40 is left of the wall at 57, so only one spawned enemy may stand
        // beyond it.
        Assert.Single(Engine.objects, o => o.name == "Enemy" && o.transform.position.x > At("ArenaWall").x);
        // A hundred more frames are two more delays, bringing the count to 0/3.
        Do("wait 100");
        Assert.Equal("0/3", Text("ArenaCounter"));
        Assert.Equal(arena.dodgeWinLocation, At("ArenaWinObject"));
    }

    [Fact]
    public void SpeedArenaDropsObjectsThatGoOnGroundThenPlacesTheWin()
    {
        Game.Start(1);
        Do("wait 1");
        var arena = Find("SpeedArena").GetComponent<SpeedArenaGame>();
        Put("Player", At("SpeedArena").x, 0);
        // Spawns fall from height 8 at an x between 82 and 88.
        var falling = RunUntil(() => Find("FallingObject"));
        Assert.NotNull(Find("SpeedWall"));
        Assert.InRange(falling.transform.position.x, arena.spawnPos[0].x, arena.spawnPos[1].x);
        // Returns the object only once it has left Engine.objects, that is, once it has been
        // destroyed; it should then lie below y 0.
        RunUntil(() => Engine.objects.Contains(falling) ? null : falling);
        Assert.DoesNotContain(falling, Engine.objects);
        Assert.True(falling.transform.position.y < 0);
        RunUntil(() => Find("SpeedWinObject"));
        Assert.Equal(arena.speedWinLocation, At("SpeedWinObject"));
    }

    [Fact]
    public void SpawnerSpawnsItsEnemiesOneADelayAndStopsAtZero()
    {
        Game.Start(1);
        Do("wait 1");
        var spawner = Find("EnemySpawner").GetComponent<EnemySpawnerScript>();
        // 5 s over 0.02 s a frame gives 250 frames per spawn.
        int frames = (int)(spawner.timeDeffer / Time.deltaTime);
        // One frame has already passed, so the checks fall at frames 246 and 256, on either side
        // of the first spawn at about frame 250.
        Do("wait " + (frames - 5));
        Assert.Equal(1, Count("Enemy"));
        Do("wait 10");
        Assert.Equal(2, Count("Enemy"));
        // 750 more frames allow three more spawns, but only maxStageEnemies, 2, copies are
        // expected beside the level's own enemy.
        Do("wait " + frames * 3);
        Assert.Equal(1 + spawner.maxStageEnemies, Count("Enemy"));
        Assert.Equal(0, spawner.totalEnemies);
    }

    [Fact]
    public void CollectingAnEndingSpawnsThePortalAndGivesTheRewardAndThePortalLoadsTheNextScene()
    {
        Game.Start(2);
        Do("wait 2");
        Collect(Find("ParkourEnding"));
        Assert.Equal(Player.playerJumpForce, Player.playerDoubleJumpForce);
        Assert.True(Player.doubleJumpAvalible);
        Assert.Equal(Vector3.zero, At("advancePortal"));
        // The player is expected back near the start, where the portal now stands at (0, 0), so
        // the next E press enters it and loads the next build scene, 3.
        Assert.InRange(At("Player").x, -0.5f, 0.5f);

        Do("wait 2", "press E", "wait 1");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void BoxTriggerTogglesItsBox()
    {
        Game.Start(1);
        Do("wait 1");
        Assert.Null(Find("Box"));
        Put("Player", At("BoxTrigger").x, 0);
        Do("wait 2");
        Assert.NotNull(Find("Box"));
    }

    [Fact]
    public void CameraFollowsThePlayerAndTheZoomZoneSetsItsSize()
    {
        Game.Start(1);
        Do("hold RightArrow", "wait 20");
        // Vector3 has no Equals of its own, so the fields are compared as floats with no
        // tolerance, and any change to the camera's smoothing or to the frame counts breaks this.
        Assert.Equal(At("Player") + new Vector3(0.43f, 1.59f, -10), At("Main Camera"));
        Put("Player", At("ZoomZone").x, 0);
        Do("wait 2");
        // The zone sets 8, against the camera's default size of 5.
        Assert.Equal(Find("ZoomZone").GetComponent<ChangeCamera>().newValue, Camera.main.orthographicSize);
    }

    [Fact]
    public void MouseFollowerStandsAtTheMouseOnThePlane()
    {
        Game.Start(1);
        // Screen point (960, 540) is the centre of the 1920 × 1080 screen, so it maps to the
        // camera's x and y; the follower is expected on z 0 though the camera stands at z -10.
        Do("wait 5", "mouse 960 540", "wait 1");
        Assert.Equal(new Vector3(At("Main Camera").x, At("Main Camera").y, 0), At("MouseFollower"));
        // (1920, 0) is the bottom right corner: at size 5 each pixel is 10/1080 units, so the
        // point lies about 8.89 right of the camera and 5 below it.
        Do("mouse 1920 0", "wait 1");
        Assert.True(At("MouseFollower").x > At("Main Camera").x && At("MouseFollower").y < At("Main Camera").y);
    }

    [Fact]
    public void HoldingCtrlShowsTheMaskAndFilter()
    {
        Game.Start(1);
        // Mask and Filter start inactive, so Find sees them only while a Ctrl key keeps them
        // shown.
        Do("hold LeftControl", "wait 1");
        Assert.True(Find("Mask") != null && Find("Filter") != null);
        Do("release LeftControl", "wait 1");
        Assert.True(Find("Mask") == null && Find("Filter") == null);
        Do("hold RightControl", "wait 1");
        Assert.NotNull(Find("Mask"));
    }
}
