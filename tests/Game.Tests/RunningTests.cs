using System;
using System.Collections.Generic;
using System.Linq;
using NCMB;
using StubEngine;
using UnityEngine;
using Xunit;

public class RunningTests
{
    // From the menu into event n ("Running" 1 or "Hurdle" 8), after demo seconds (on a first visit
    // the skip toggle shows only when the demo is over), then the walk-in (see Play.Walk).
    private static void Enter(Play play, int n, string ev, int walks = 1, int demo = 0)
    {
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "SingleMenu.SinglePlayStart " + n, "wait " + (4 + demo));
        play.Walk(ev, walks);
    }

    // The saved best (seconds and milliseconds) is the time from START to the goal; the result, the
    // exp, the next event's unlock and the ranking entry follow from it.
    private static void AssertSaved(Play play, string sec, string msec, float raceTime, int exp, string unlock, string rankingKey)
    {
        int ms = PlayerPrefs.GetInt(sec) * 1000 + PlayerPrefs.GetInt(msec);
        Assert.InRange(ms, raceTime * 1000 - 500, raceTime * 1000 + 500);
        Assert.Equal((ms / 1000).ToString("00") + " sec " + (ms % 1000).ToString("000"), AllGameDifinition.resultString);
        Assert.Equal(exp + int.Parse(AllGameDifinition.pointString.Split(' ')[0]), PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(1, PlayerPrefs.GetInt(unlock));
        List<NCMBObject> found = null;
        var q = new NCMBQuery<NCMBObject>("highScore");
        q.WhereEqualTo("name", PlayerPrefs.GetString(Constants.userNameKey));
        q.FindAsync((l, e) => found = l);
        play.Do("wait 0.1");
        Assert.Equal(ms / 1000.0, Convert.ToDouble(found.Single()[rankingKey]), 3);
        Assert.NotNull(play.Get<StageCompleteController>());
        Assert.DoesNotContain("gameover ", play.Log);
        play.NoExceptions();
    }

    [Fact]
    public void TimedRunIsScoredFromStartToGoalSavedAndPassed()
    {
        using var play = new Play(p => PlayerPrefs.SetInt(Constants.howToPlayShownRunning, 1));
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "SingleMenu.SinglePlayStart 1", "wait 4");
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
        var (start, goal) = play.Run100();
        play.Do("wait 5");
        Assert.InRange(goal - start, 10f, 12.9f); // difficulty 0 (the menu's first choice): pass under 13 s
        Assert.Equal(GameObject.Find("Player").transform.position.x, Camera.main.transform.position.x, 3);
        AssertSaved(play, Constants.runningBestScoreSecKey, Constants.runningBestScoreMsecKey, goal - start, exp, "JumpButtonRockStatus", Constants.rankingScoreKeyRunning);
    }

    [Fact]
    public void ThirdFalseStartEndsInGameOver()
    {
        using var play = new Play();
        Enter(play, 1, "Running", 3, 12);
        Assert.Equal("Oh my god ...", play.Get<RunningGameController>().startFaultText.text);
        Assert.Equal(Color.red, play.Get<RunningGameController>().FlyingThreeImage.color);
        play.Do("wait 5");
        Assert.Single(Engine.FindAll<Canvas>(), c => c.name.StartsWith("GameOverCanvas"));
        Assert.Equal(-1, AllGameDifinition.playList[0]);
        Assert.False(PlayerPrefs.HasKey(Constants.runningBestScoreSecKey));
        play.NoExceptions();
    }

    [Fact]
    public void HurdlesJumpedAreClearedAndTheRaceIsSaved()
    {
        using var play = new Play(p => { PlayerPrefs.SetInt(Constants.howToPlayShownHurdle, 1); PlayerPrefs.SetInt(Constants.runSettingType, 1); });
        Enter(play, 8, "Hurdle");
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
        var p = GameObject.Find("Player").transform;
        var e = GameObject.Find("EnemyPlayer").transform;
        var hurdles = Engine.FindAll<HurdleHitTrigger>().Where(h => h.isPlayerHurdle).Select(h => h.transform.position.x).ToList();
        var lines = Engine.FindAll<HurdleHitTrigger>().Where(h => h.isEnemyJumpTrigger).ToList();
        var heights = new List<float>();
        // Renda taps about 16 a second and a jump just before each hurdle; the engine's contacts: the
        // CPU runner's take-off lines (a player's hurdle is met only by a runner low over it).
        Action<int> act = i =>
        {
            if (i % 3 == 0) play.Do("HurdleGameController.RunButtonClick");
            float v = p.GetComponent<Rigidbody2D>().velocity.x;
            if (hurdles.Any(x => x > p.position.x && x - p.position.x < v * 0.15f)) play.Do("HurdleGameController.PlayerJump");
            foreach (var line in lines.Where(l => l.transform.position.x - e.position.x < 1.5f).ToList())
            {
                lines.Remove(line);
                Engine.Raise(line.gameObject, "OnTriggerEnter2D", e.GetComponent<Collider2D>());
            }
            if (heights.Count < hurdles.Count && p.position.x >= hurdles[heights.Count]) heights.Add(p.position.y);
        };
        float start = 0, goal = 0;
        try { start = play.RaceStart(); goal = play.RunTo("Player", 240f, act); }
        finally { Engine.RealTime = false; }
        play.RunTo("EnemyPlayer", 240f, act);
        play.Do("wait 5");
        Assert.Equal(10, heights.Count(y => y > 0.8f));
        Assert.Empty(lines);
        Assert.InRange(goal - start, 12f, 16.9f); // pass under 17 s
        AssertSaved(play, Constants.hurdleBestScoreKey, Constants.hurdleBestMScoreKey, goal - start, exp, "PoleVaultRockStatus", Constants.rankingScoreKeyHurdle);
    }

    // The demo's jump step plays again when the demo is opened from the pause menu; a pause before
    // START holds the race; a race the CPU runner wins shows the player's goal time to the end.
    [Fact]
    public void HurdleDemoReplaysPauseHoldsTheStartAndALostRaceKeepsItsGoalTime()
    {
        using var play = new Play(p => PlayerPrefs.SetInt(Constants.howToPlayShownHurdle, 1));
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "set Dropdown@TrainingDropdown.value 2", "SingleMenu.SinglePlayStart 8", "wait 6");
        var demoText = play.Get<HurdleHowToPlay>().howToTextSub;
        play.Do("hit DemoHurdle DemoPlayer", "wait 1", "set Toggle@DescriptionSkipToggle.isOn true");
        play.Do("HurdleGameController.OpenPauseCanvas", "HurdleGameController.OpenDescription", "wait 3");
        Assert.Equal("Tap the RUN button to run!", demoText.text);
        Assert.Equal(2, play.Log.Count(l => l.StartsWith("("))); // the demo's run step starts once a showing
        play.Do("hit DemoHurdle DemoPlayer", "wait 1", "set Toggle@DescriptionSkipToggle.isOn true", "HurdleGameController.ClosePauseCanvas", "wait 6");
        Assert.Equal("Tap the JUMP button to clear the hurdles!", demoText.text);
        Assert.DoesNotContain("set running status : True", play.Log);

        // The walk-in (see Play.Walk, its skip done); the CPU runner of difficulty 2 takes off at his lines and wins.
        play.Do("HurdleGameController.GameStart", "HurdlePlayer.StopHandUpAnimation", "HurdleEnemyPlayer.StopHandUpAnimation", "wait 2",
            "HurdlePlayer.StopStartAnimation", "HurdleEnemyPlayer.StopStartAnimation", "wait 3.9");
        var e = GameObject.Find("EnemyPlayer");
        var lines = Engine.FindAll<HurdleHitTrigger>().Where(h => h.isEnemyJumpTrigger).ToList();
        Action<int> act = i =>
        {
            if (i % 3 == 0) play.Do("HurdleGameController.StopTimingSlider");
            foreach (var line in lines.Where(l => l.transform.position.x - e.transform.position.x < 1.5f).ToList())
            {
                lines.Remove(line);
                Engine.Raise(line.gameObject, "OnTriggerEnter2D", e.GetComponent<Collider2D>());
            }
        };
        var c = play.Get<HurdleGameController>();
        string shown;
        try
        {
            play.RaceStart();
            play.RunTo("EnemyPlayer", 240f, act);
            Engine.RealTime = true;
            play.RunTo("Player", 240f, act);
            shown = c.runTimeText.text;
            Engine.RealTime = true;
            play.Do("wait 3.5");
        }
        finally { Engine.RealTime = false; }
        Assert.Equal("You lose ...", c.resultText.text);
        Assert.Equal(shown, c.runTimeText.text);
        Assert.Equal(PlayerPrefs.GetInt(Constants.hurdleBestScoreKey) + " sec " + PlayerPrefs.GetInt(Constants.hurdleBestMScoreKey), shown);
        play.NoExceptions();
    }

    [Fact]
    public void EachHurdleHitSlowsTheRunnerUntilHeIsBackOnHisFeet()
    {
        using var play = new Play(p => PlayerPrefs.SetInt(Constants.howToPlayShownHurdle, 1));
        Enter(play, 8, "Hurdle");
        play.Do("wait 0.2", "HurdleGameController.StopTimingSlider");
        var body = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        foreach (float x in new[] { 30f, 70f }) // the first and the third hurdle, not jumped
        {
            while (body.transform.position.x < x) play.Do("wait 0.02");
            float before = body.velocity.x;
            play.Do("hit PlayerHurdle Player", "wait 0.7");
            float slowed = body.velocity.x;
            play.Do("wait 1");
            Assert.Equal(1f, body.gravityScale);
            Assert.InRange(slowed, 0f, before / 2);
            Assert.True(body.velocity.x > slowed);
        }
        var knocked = Engine.FindAll<HurdleHitTrigger>().Where(h => h.isPlayerHurdle && h.hurdleObj.transform.eulerAngles.z == 270f);
        Assert.Equal(new[] { 30f, 70f }, knocked.Select(h => h.transform.position.x));
        play.NoExceptions();
    }
}
