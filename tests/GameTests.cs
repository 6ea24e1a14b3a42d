/*
 * Drives the game through Game.Play exactly as typed lines would and checks the state of scene 1
 * afterwards. xUnit creates a new GameTests for each test, so the constructor reloads scene 0 and
 * clicks into scene 1 every time. Because Host is static and shared, parallel runs are turned off
 * so tests cannot overwrite each other's scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        Game.Start();
        Game.Play("click 1");
    }

    static GameObject Find(string name) => GameObject.Find(name);

    static Rigidbody2D Body(string name) => Find(name).GetComponent<Rigidbody2D>();

    static Vector2 At(string name) => Find(name).transform.position;

    /// <summary>
    /// The argument names an Animator bool on the player, not an object; a bool that was never set
    /// throws.
    /// </summary>
    static bool Anim(string name) => Find("Player").GetComponent<Animator>().bools[name];

    static bool Flipped(string name) => Find(name).GetComponent<SpriteRenderer>().flipX;

    static int Count(string name) => Host.objects.Count(o => o.name == name);

    /// <summary>
    /// The condition is checked before each line, so a condition that already holds plays nothing,
    /// and the loop stops after the given number of lines even if the condition never holds.
    /// </summary>
    static void PlayUntil(string line, Func<bool> done, int lines = 100)
    {
        for (int i = 0; i < lines && !done(); i++)
        {
            Game.Play(line);
        }
    }

    [Fact]
    public void RunSetsSpeedFacesTheWayAndSlidesToAStop()
    {
        Game.Play("right 30");
        float x = At("Player").x;
        Assert.True(x > 2 && Anim("Moving"));
        // With no direction given, horizontal drops to 0, yet the player keeps sliding more than
        // one unit while friction slows it.
        Game.Play("120");
        Assert.True(At("Player").x > x + 1 && !Anim("Moving"));
        Game.Play("left 10");
        Assert.True(Flipped("Player"));
    }

    [Fact]
    public void JumpRisesAndFallsBackOnlyFromTheGround()
    {
        Game.Play("jump 30");
        Assert.True(At("Player").y > 3 && !Anim("Ground"));
        float climb = Body("Player").velocity.y;
        Game.Play("jump");
        Assert.True(Body("Player").velocity.y < climb);
        Game.Play("150");
        Assert.True(At("Player").y < 1.01f && Anim("Ground"));

        // A mask of 0 matches no layer in Linecast, so the player never counts as grounded and the
        // jump does not lift it.
        Find("Player").GetComponent<Player>().mask = 0;
        Game.Play("1");
        Game.Play("jump 30");
        Assert.True(At("Player").y < 1.01f);
    }

    [Fact]
    public void ShootFiresFromEachMuzzleAndTurnsTheSpriteForOneSecond()
    {
        Game.Play("e");
        Game.Play("q 2");
        Assert.True(At("BulletR(Clone)").x > 1 && At("BulletL(Clone)").x < -1);
        Game.Play("right 10");
        Game.Play("right q 50");
        Assert.True(Flipped("Player"));
        Game.Play("right 20");
        Assert.False(Flipped("Player"));
        Game.Play("left 10");
        Game.Play("left e");
        Assert.False(Flipped("Player"));
    }

    [Fact]
    public void BulletsFlyUntilAWallDoorOrGround()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        UnityEngine.Object.Destroy(Find("Enemy Spawner"));
        Game.Play("e");
        Game.Play("q 2");
        Assert.Equal((10f, -8f), (Body("BulletR(Clone)").velocity.x, Body("BulletL(Clone)").velocity.x));
        // Seventy frames carry the left bullet to the wall at x -10; Debug.Log writes to Console,
        // so the redirected writer collects its message.
        Game.Play("70");
        Assert.Null(Find("BulletL(Clone)"));
        Assert.Contains("colliding with a wall", log.ToString());

        // Door 1 is no Door: the right bullet stays against it.
        Game.Play("200");
        Assert.True(At("BulletR(Clone)").x > 29);
    }

    [Fact]
    public void SpawnerMakesAnEnemyEveryRespawnTimeSixAtMost()
    {
        // 118 frames are 1.97 s, just short of the 2 s respawn time; three more frames make 2.02 s
        // and bring the first enemy.
        Game.Play("118");
        Assert.Equal(0, Count("Enemy(Clone)"));
        Game.Play("3");
        Assert.Equal(1, Count("Enemy(Clone)"));
        Game.Play("left 60");
        Game.Play("720");
        Assert.Equal(6, Count("Enemy(Clone)"));
    }

    [Fact]
    public void EnemiesTurnAtAWallAnEnemyOrDoorOne()
    {
        Game.Play("125");
        var enemy = Find("Enemy(Clone)");
        var body = enemy.GetComponent<Rigidbody2D>();
        Assert.True(body.velocity.x < 0);
        // The wall's right edge is at -9.5, and an enemy half a unit wide at -8.9 ends at -9.4,
        // 0.1 short of it.
        enemy.transform.position = new Vector3(-8.9f, 1, 0);
        Game.Play("10");
        Assert.True(body.velocity.x > 0);
        // Door 1's left edge is at 29.5, and the enemy's right edge at 29.4 is 0.1 short of it.
        enemy.transform.position = new Vector3(28.9f, 1, 0);
        Game.Play("10");
        Assert.True(body.velocity.x < 0);

        // The next enemy spawns where this one walks; both turn.
        Game.Play("100");
        Assert.True(body.velocity.x > 0);
    }

    [Fact]
    public void KillsCountOnTheSpawnerAndTheSixthOpensDoorOne()
    {
        var spawner = Find("Enemy Spawner").GetComponent<EnemySpawner>();
        // Each line shoots to the right once and then waits two seconds.
        PlayUntil("e 120", () => spawner.enemycount >= 5);
        Assert.Equal(5, spawner.enemycount);
        Assert.NotNull(Find("Door 1"));
        PlayUntil("e 30", () => spawner.enemycount >= 6);
        Game.Play("1");
        Assert.Null(Find("Door 1"));
    }

    [Fact]
    public void AnEnemyDestroysTheBulletThatHitIt()
    {
        Game.Play("600");
        Game.Play("q");
        Game.Play("e 45");
        Assert.Equal(1, Find("Enemy Spawner").GetComponent<EnemySpawner>().enemycount);
        Assert.Null(Find("BulletR(Clone)"));
        Assert.NotNull(Find("BulletL(Clone)"));
    }

    [Fact]
    public void BossTurnsAtDoorOneAndFallsToTheTenthHitWithItsDoor()
    {
        UnityEngine.Object.Destroy(Find("Enemy Spawner"));
        PlayUntil("60", () => Flipped("Boss"), 30);
        Assert.Equal(1, Body("Boss").velocity.x);

        UnityEngine.Object.Destroy(Find("Door 1"));
        // Nine shots, ten frames apart; the wait below lets every bullet land before hp is read.
        for (int i = 0; i < 9; i++)
        {
            Game.Play("e 10");
        }
        PlayUntil("10", () => Count("BulletR(Clone)") == 0);
        Assert.Equal(1, Find("Boss").GetComponent<Boss>().hp);
        Game.Play("e");
        PlayUntil("5", () => Find("Boss") == null);
        Assert.Null(Find("Door"));
    }

    [Fact]
    public void EnemyHazardAndRRestartFromSceneZero()
    {
        // Running right reaches the hazard at x 8, which sends the game back to scene 0.
        Game.Play("right 90");
        Assert.Equal(0, Host.scene);
        Game.Play("click 1");
        Game.Play("r");
        Assert.Equal(0, Host.scene);
        Game.Play("click 1");
        // Standing still in scene 1 until an enemy reaches the player.
        PlayUntil("60", () => Host.scene == 0);
        Assert.Equal(0, Host.scene);
    }

    [Fact]
    public void ReachingDoorTwoLoadsSceneTwo()
    {
        // Door 2 is a trigger at x 80, three units ahead of this position.
        Find("Player").transform.position = new Vector3(77, 1, 0);
        Game.Play("right 60");
        Assert.Equal(2, Host.scene);
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Game.Play("right jump 30");
        Game.Play("240");
        Vector3 camera = Find("Main Camera").transform.position;
        Assert.Equal((At("Player").x, At("Player").y, -10f), (camera.x, camera.y, camera.z));
    }

    [Fact]
    public void TitleKeepsTheScoreAndSwitchesScenes()
    {
        // Reloads scene 0 so the Title exists; its text shows the running total, 5 + 3 = 8.
        Game.Start();
        Game.Play("score 5");
        Game.Play("score 3");
        Assert.Equal("8", Find("Title").GetComponent<TextMesh>().text);
        Game.Play("click 1");
        Assert.Equal(1, Host.scene);
    }
}
