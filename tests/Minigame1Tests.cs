using Host;
using UnityEngine;
using Xunit;
using Zone1;

public class Minigame1Tests
{
    static GameManager Game { get { return GameManager.Instance; } }
    static BallController Ball { get { return Game.MainBall; } }
    static float PaddleX { get { return Play.Get("Player").transform.position.x; } }

    static void Start()
    {
        Play.Load("Minigame1");
        Play.Do("send UI NextTutorial", "wait 3.1");
    }

    [Fact]
    public void TutorialThenCountdownThenTheRobotSummonsTheFirstWave()
    {
        Play.Load("Minigame1");
        Assert.True(Play.Open("Page2"));
        Play.Do("send UI NextTutorial");
        Assert.False(Play.Open("Tutorial"));
        Assert.True(Play.Open("CountDown"));
        Play.Do("wait 3.1");
        Assert.False(Play.Open("CountDown"));
        Assert.True(Game.isInitialized && Game.isRunning);
        Assert.Equal(3, Game.Lives);
        Assert.InRange(Game.ZoneTime, 59.8f, 60f);
        Assert.True(Play.Get<Animator>("Wall1-1").GetBool("Start"));
        Assert.True(Game.Enemy.shield.gameObject.activeSelf);
        Assert.True(Play.Open("PowerUpSpawner"));
        Assert.Equal(new Vector2(0, 0.5f), (Vector2)Ball.transform.position);
    }

    [Fact]
    public void PaddleMovesWithTheInputCarryingTheWaitingBall()
    {
        Start();
        Play.Do("hold left 0.5");
        Assert.InRange(PaddleX, -4f, -3.5f);
        Assert.Equal(PaddleX, Ball.transform.position.x);
    }

    [Fact]
    public void PaddleIsHeldAtBothLimits()
    {
        Start();
        Play.Do("hold left 2");
        Assert.InRange(PaddleX, -7.2f, -7f);
        Play.Do("hold right 3");
        Assert.InRange(PaddleX, 7f, 7.2f);
    }

    [Fact]
    public void KickLaunchesTheBallWhichKeepsItsSpeedAndIsSteeredByThePaddle()
    {
        Start();
        string sounds = Play.Output("press space", "wait 0.6", "hold right 0.2");
        Assert.Contains("sound: Zone1/fx_pelota_patear", sounds);
        Assert.Contains("sound: Zone1/fx_pelota_rebote", sounds);
        Assert.True(Ball.movementStarted);
        Assert.InRange(Ball.Velocity.magnitude, 5.99f, 6.01f);
        Assert.True(Ball.Velocity.x > 0);
    }

    [Fact]
    public void AWallBreaksAfterItsHitsAndIsRemoved()
    {
        Start();
        Play.Do("press space", "wait 0.5");
        Assert.True(Play.Get<Animator>("Wall1-1").GetBool("Destroyed"));
        Assert.False(Play.Get<BoxCollider2D>("Wall1-1").enabled);
        Play.Do("wait 0.5");
        Assert.Null(Play.Get("Wall1-1"));
        Assert.Equal(1, Play.Get("Wave1").transform.childCount);
    }

    [Fact]
    public void EachWallTypeTakesOneHitMoreThanTheLast()
    {
        Start();
        var brick = Play.Get<BrickController>("Wall1-1");
        var animator = Play.Get<Animator>("Wall1-1");
        for (int type = 0; type < 4; type++)
        {
            Play.SetField(brick, "type", type);
            animator.values.Remove("Destroyed");
            for (int hit = 0; hit <= type; hit++)
            {
                Assert.False(animator.GetBool("Destroyed"));
                brick.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D());
            }
            Assert.True(animator.GetBool("Destroyed"));
        }
    }

    [Fact]
    public void AnEmptyWaveDropsTheShieldAndEachRobotHitScoresAndSummonsTheNextUntilTheFifthWins()
    {
        Start();
        Play.Do("press space");
        Assert.True(Play.Until(() => !Game.Enemy.shield.gameObject.activeSelf));
        Assert.True(Game.Enemy.collider2D.enabled);
        Assert.True(Play.Until(() => Game.NumWave == 1));
        Assert.True(Play.Get<Animator>("Robot").GetBool("Hit"));
        Assert.InRange(Game.Score, 40000, 60000);
        Play.Do("wait 1.6");
        Assert.True(Play.Get<Animator>("Wall2-1").GetBool("Start"));
        for (int wave = 2; wave <= 5; wave++)
            Play.Do("press space", "wait 14");
        Assert.True(Play.Get<Animator>("Robot").GetBool("Death"));
        Assert.True(Play.Open("WinResult"));
    }

    [Fact]
    public void ARobotHitScoresTheRemainingSecondsTimesAThousandCutDown()
    {
        Start();
        Play.SetField(Game, "zoneTime", 12.3456f);
        Game.CalculateScore();
        Assert.Equal(12345, Game.Score);
    }

    [Fact]
    public void ALostBallCostsALifeAndComesBackAndTheLastLifeOrTheClockLoses()
    {
        Start();
        Play.Do("press space", "wait 0.5", "hold left 0.5", "wait 3");
        Assert.Equal(2, Game.Lives);
        Assert.False(Ball.movementStarted);
        Assert.Equal(PaddleX, Ball.transform.position.x);
        Play.SetField(Game, "lives", 1);
        Play.Do("hold right 0.5", "wait 0.1", "press space", "wait 0.5", "hold left 0.5", "wait 3");
        Assert.True(Play.Open("LoseResult"));

        Start();
        Play.SetField(Game, "zoneTime", 0.01f);
        Play.Do("wait 2.1");
        Assert.True(Play.Open("LoseResult"));
    }

    [Fact]
    public void ACloneLostAtTheBottomCostsNoLife()
    {
        Start();
        Game.CreateCloneBall();
        Game.Balls.GetChild(1).position = new Vector3(0, -1.5f);
        Play.Do("wait 0.1");
        Assert.Equal(3, Game.Lives);
        Assert.Equal(1, Game.Balls.childCount);
    }

    [Fact]
    public void TheSpawnerDropsPowerUpsAndCatchingOneGivesItsEffect()
    {
        Start();
        Transform spawner = Play.Get("PowerUpSpawner").transform;
        Assert.True(Play.Until(() => spawner.childCount > 0));
        Assert.Equal("PowerUpLento", spawner.GetChild(0).gameObject.name);
        spawner.GetChild(0).position = new Vector3(PaddleX, 0.3f);
        Play.Do("wait 0.1");
        Assert.Equal(0, spawner.childCount);
        Assert.Equal(BallType.Lenta, Ball.Type);
    }

    [Fact]
    public void PowerUpsRevertAfterEightSecondsAndASecondPickupRestartsTheTime()
    {
        Start();
        var paddle = Play.Get<BoxCollider2D>("Player");
        Game.UpgradeToUltraBall();
        Game.UpgradeShield();
        Play.Do("wait 4");
        Game.UpgradeToUltraBall();
        Game.UpgradeShield();
        Assert.Equal(1.5f, Ball.transform.localScale.x, 4);
        Assert.Equal(3.2f, paddle.size.x, 4);
        Play.Do("wait 5");
        Assert.Equal(1.5f, Ball.transform.localScale.x, 4);
        Assert.Equal(3.2f, paddle.size.x, 4);
        Play.Do("wait 3.1");
        Assert.Equal(1f, Ball.transform.localScale.x, 4);
        Assert.Equal(2f, paddle.size.x, 4);

        var body = Play.Get<Rigidbody2D>("Ball");
        Play.SetField(Ball, "speedMultiplayer", 0.8f);
        body.gravityScale = 0.01f;
        Game.UpgradeToLentaBall();
        Assert.Equal(0.5f, (float)Play.Field(Ball, "speedMultiplayer"));
        Play.Do("wait 8.1");
        Assert.Equal(0.8f, (float)Play.Field(Ball, "speedMultiplayer"));
        Assert.Equal(0.01f, body.gravityScale);
    }

    [Fact]
    public void ACloneLeavesTurnedFortyFiveDegreesAndGoesAfterEightSeconds()
    {
        Start();
        Play.Do("press space");
        Game.CreateCloneBall();
        var clone = Game.Balls.GetChild(1).GetComponent<BallController>();
        Vector2 expected = Quaternion.Euler(0, 0, 45) * Ball.Velocity;
        Assert.Equal(expected.x, clone.Velocity.x, 3);
        Assert.Equal(expected.y, clone.Velocity.y, 3);
        Play.Do("wait 8.1");
        Assert.False(clone.gameObject.activeSelf);
    }

    [Fact]
    public void HudShowsLivesTheClockRoundedUpAndTheStage()
    {
        Start();
        Assert.Equal("x3", Play.Text("Lives"));
        Assert.Equal("01:00", Play.Text("Timer"));
        Assert.Equal("Fase: 1", Play.Text("Stage"));
        Play.SetField(Game, "zoneTime", 61.2f);
        Play.Do("wait 0.02");
        Assert.Equal("01:02", Play.Text("Timer"));
        Play.SetField(Game, "zoneTime", 0.4f);
        Play.Do("wait 0.02");
        Assert.Equal("00:01", Play.Text("Timer"));
    }

    [Fact]
    public void TheWinScreenShowsScoreAndRecordThenTheComicLogoMenuAndReplay()
    {
        Start();
        for (int wave = 1; wave <= 5; wave++)
            Play.Do("press space", "wait 14");
        Assert.Equal(Game.Score.ToString(), Play.Result("WinResult", "Puntaje"));
        int record = System.Math.Max(Game.Score, UserSessionData.Instance.highScores.scores[0].score);
        Assert.Equal(record.ToString(), Play.Result("WinResult", "Record"));
        Assert.True(Play.Open("Page1"));
        Play.Do("click Comic", "click Comic");
        Assert.True(Play.Open("ComicPanel"));
        Play.Do("click Comic");
        Assert.False(Play.Open("ComicPanel"));
        Assert.Contains("open: http://campus.example", Play.Output("click Logo"));
        Assert.False(Play.Do("send UI BackToMenu"));
        Play.Do("send UI Replay");
        Assert.True(Play.Open("Tutorial"));
    }

    [Fact]
    public void RecordIsTheHigherOfScoreAndStoredBest()
    {
        Start();
        UserSessionData.Instance.highScores.scores[0].score = 5000;
        Play.SetField(Game, "currentScore", 3000);
        UIManager.Instance.ShowLoseResult();
        Assert.Equal("5000", Play.Result("LoseResult", "Record"));
        Play.SetField(Game, "currentScore", 7000);
        UIManager.Instance.ShowLoseResult();
        Assert.Equal("7000", Play.Result("LoseResult", "Record"));
    }

    [Fact]
    public void TheOutroComicPlaysOnlyWhileItsFlagIsFalse()
    {
        Start();
        UserSessionData.Instance.comics.zoneOutros[0] = true;
        UIManager.Instance.ShowWinResult();
        Assert.False(Play.Open("ComicPanel"));
        UserSessionData.Instance.comics.zoneOutros[0] = false;
        UIManager.Instance.ShowWinResult();
        Assert.True(Play.Open("ComicPanel"));
    }

    [Fact]
    public void TheScoreGoesToTheServerAndIsTheNextGamesRecord()
    {
        Scenes.PlayerID = 42;
        Start();
        Play.Do("press space");
        Assert.True(Play.Until(() => Game.NumWave == 1 && Game.isRunning));
        int score = Game.Score;
        Play.SetField(Game, "zoneTime", 0.01f);
        Assert.DoesNotContain("log:", Play.Output("wait 3"));
        Play.Do("send UI Replay", "wait 0.1");
        Scenes.PlayerID = 1;
        Assert.Equal(score, UserSessionData.Instance.highScores.scores[0].score);
    }

    [Fact]
    public void AFailedScoreRequestLeavesTheGameOnItsResultScreen()
    {
        Play.Load("Minigame1", "http://localhost:1");
        Play.Do("send UI NextTutorial", "wait 3.1");
        Game.Lose();
        Assert.Contains("log: 0", Play.Output("wait 2.1"));
        Assert.True(Play.Open("LoseResult"));
        Assert.Equal("0", Play.Result("LoseResult", "Record"));
    }

    [Fact]
    public void ShareOpensAPrefilledTweet()
    {
        Start();
        UIManager.Instance.ShowWinResult();
        Assert.Contains("open: http://twitter.com/intent/tweet?text=Ayud%C3%A9+a+Marco+Ruiz+desde", Play.Output("click Share"));
    }

    [Fact]
    public void TheDoorExplodesAndThePanelFollowsTheNoise()
    {
        Play.Load("Minigame1");
        Play.Do("wait 0.1", "send Door ExplodeGate");
        Assert.True(Play.Get<Animator>("Door").GetBool("Destroy"));
        Assert.InRange(Play.Get<Animator>("Panel").GetInteger("State"), 0, 1);
        Assert.True(Play.Get<Animator>("Panel").values.ContainsKey("State"));
    }
}
