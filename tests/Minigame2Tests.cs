/*
 * xUnit tests for the Minigame2 scene. Each test loads the scene through Play, advances frames
 * with host commands such as wait, hold and press, and then checks GameManager values, object
 * positions, physics and animator state, and HUD text.
 */
using UnityEngine;
using Xunit;
using Zone2;

public class Minigame2Tests
{
    static GameManager Game { get { return GameManager.Instance; } }
    static Transform Runner { get { return Play.Get("Player").transform; } }

    /// <summary>
    /// Loads the scene and waits 3.1 seconds so the countdown is over. The first test shows the run
    /// is initialized only after about 3 seconds.
    /// </summary>
    static void Start()
    {
        Play.Load("Minigame2");
        Play.Do("wait 3.1");
    }

    [Fact]
    public void TheCountdownStartsTheRunAndTheClockRunsFromTheSceneStart()
    {
        Play.Load("Minigame2");
        // After one second the run is not yet initialized and the ground has not moved, but
        // ZoneTime already reads about 59, so the clock starts with the scene rather than with the
        // run.
        Play.Do("wait 1");
        Assert.False(Game.isInitialized);
        Assert.InRange(Game.ZoneTime, 58.9f, 59.1f);
        Assert.Equal(0f, Play.Get("Ground").transform.position.x);
        Play.Do("wait 2.1");
        Assert.True(Game.isInitialized);
        Assert.False(Play.Open("CountDown"));
    }

    [Fact]
    public void AcceleratingRampsTheSpeedBetweenThreeAndFiveAndEachLayerScrollsAtItsFactor()
    {
        Start();
        float ground = Play.Get("Ground").transform.position.x, sky = Play.Get("Sky").transform.position.x;
        // Speed is 5 right after holding right for a second and is back to 3 half a second after
        // release.
        Play.Do("hold right 1");
        Assert.Equal(5f, Game.Speed);
        Play.Do("wait 0.5");
        Assert.Equal(3f, Game.Speed);
        float groundMoved = ground - Play.Get("Ground").transform.position.x, skyMoved = sky - Play.Get("Sky").transform.position.x;
        // Over those 1.5 seconds the ground moves about 6 units. The ground-to-sky distance ratio
        // must equal 5 to three decimal places.
        Assert.InRange(groundMoved, 5.5f, 6.5f);
        Assert.Equal(5f, groundMoved / skyMoved, 3);
    }

    [Fact]
    public void ALayerLoopsPastOneAndAQuarterWidthsKeepingItsHeight()
    {
        Start();
        Transform hills = Play.Get("Hills").transform;
        hills.position = new Vector3(-24.9f, 2);
        // At -24.9 the layer keeps scrolling left. At -25 it jumps to x 30 with y still 2.
        Play.Do("wait 0.02");
        Assert.True(hills.position.x < -24.9f);
        hills.position = new Vector3(-25f, 2);
        Play.Do("wait 0.02");
        Assert.Equal(new Vector2(30, 2), (Vector2)hills.position);
    }

    [Fact]
    public void AJumpLandsAndTheGravitySwitchFlipsOnlyFromTheGround()
    {
        Start();
        Play.Do("press up", "wait 0.3");
        Assert.True(Runner.position.y > 0.5f);
        // A down press in mid-air leaves the scale at 1, so gravity does not flip.
        Play.Do("press down", "wait 0.1");
        Assert.Equal(1f, Runner.localScale.y);
        Play.Do("press up", "wait 0.6");
        // A second up press in the air must not carry the runner past about 2 units.
        Assert.True(Runner.position.y < 2.01f);
        Play.Do("wait 2");
        Assert.Equal(0f, Runner.position.y, 2);
        Assert.False(Play.Get<PlayerController>("Player").Falling);
        // From the ground, a down press sends the runner to y 4, flips the sprite and makes
        // gravity negative.
        Play.Do("press down", "wait 1.5");
        Assert.Equal(4f, Runner.position.y, 2);
        Assert.Equal(-1f, Runner.localScale.y);
        Assert.True(Play.Get<Rigidbody2D>("Player").gravityScale < 0);
    }

    [Fact]
    public void EnemiesCostLivesCollectiblesCountAndNoLivesOrNoTimeLoses()
    {
        Start();
        Assert.True(Play.Until(() => Game.Lives == 2));
        Assert.True(Play.Get<Animator>("Player").GetBool("Hit"));
        Assert.True(Play.Until(() => Game.Collected == 1));
        Assert.True(Play.Get<Animator>("Coin").GetBool("Destroy"));
        // The lose panel may take up to 40 seconds, allowing further hits to drain the remaining
        // lives.
        Assert.True(Play.Until(() => Play.Open("LoseResult"), 40));
        Assert.Equal(0, Game.Lives);

        Start();
        // Setting the private clock field to 0.01 means one 0.02-second wait runs it out.
        Play.SetField(Game, "zoneTime", 0.01f);
        Play.Do("wait 0.02");
        Assert.True(Play.Open("LoseResult"));
    }

    [Fact]
    public void HudShowsLivesClockAndStageWithNoTouchesAndTheButtonsLeave()
    {
        Start();
        Assert.Equal("x3", Play.Text("Lives"));
        // After the 3.1-second start the clock shows 57 whole seconds.
        Assert.Equal("00:57", Play.Text("Timer"));
        Assert.Equal("Fase: 1", Play.Text("Stage"));
        Assert.Equal("", Play.Text("Touches"));
        Play.Do("send UI Replay");
        Assert.True(Play.Open("CountDown"));
        // The test expects Program.Run to report false for the BackToMenu command.
        Assert.False(Play.Do("send UI BackToMenu"));
    }
}
