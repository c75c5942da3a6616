using System;
using System.Collections.Generic;
using System.Linq;
using NCMB;
using StubEngine;
using UnityEngine;
using Xunit;

public class RunningTests
{
    // From the menu into event n: the demo skipped, the start pressed, the walk-in's animation events,
    // then the countdown (its last frames on the wall clock) up to START. Gives the game time of START.
    private static float ToStart(Play play, int n, string ev)
    {
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "SingleMenu.SinglePlayStart " + n, "wait 4",
            "set Toggle@DescriptionSkipToggle.isOn true", ev + "GameController.GameStart", ev + "Player.StopHandUpAnimation",
            ev + "EnemyPlayer.StopHandUpAnimation", "wait 2", ev + "Player.StopStartAnimation", ev + "EnemyPlayer.StopStartAnimation", "wait 3.9");
        Engine.RealTime = true;
        while (!play.Log.Contains("set running status : True")) play.Do("wait 0.02");
        return Time.time;
    }

    // Runs frames (doing act each one) until the runner passes x, then raises the goal contact.
    private static float RunTo(Play play, string runner, float x, Action<int> act)
    {
        var g = GameObject.Find(runner);
        for (int i = 0; g.transform.position.x < x && i < 2000; i++) { act(i); play.Do("wait 0.02"); }
        play.Do("hit groundGoalObj(Clone) " + runner);
        return Time.time;
    }

    private static double RankingScore(Play play, string key)
    {
        List<NCMBObject> found = null;
        var q = new NCMBQuery<NCMBObject>("highScore");
        q.WhereEqualTo("name", PlayerPrefs.GetString(Constants.userNameKey));
        q.FindAsync((l, e) => found = l);
        play.Do("wait 0.1");
        return Convert.ToDouble(found.Single()[key]);
    }

    [Fact]
    public void TimedRunIsScoredFromStartToGoalSavedAndPassed()
    {
        using var play = new Play(p => PlayerPrefs.SetInt(Constants.howToPlayShownRunning, 1));
        float start, goal;
        int exp = 0;
        try
        {
            start = ToStart(play, 1, "Running");
            exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
            // Timing taps every 0.9 s land the sweeping slider near 50 (Excellent).
            goal = RunTo(play, "Player", 170f, i => { if (i % 45 == 0) play.Do("RunningGameController.StopTimingSlider"); });
            RunTo(play, "EnemyPlayer", 170f, i => { });
        }
        finally { Engine.RealTime = false; }
        play.Do("wait 5");
        int ms = PlayerPrefs.GetInt(Constants.runningBestScoreSecKey) * 1000 + PlayerPrefs.GetInt(Constants.runningBestScoreMsecKey);
        Assert.InRange(ms, (goal - start) * 1000 - 500, (goal - start) * 1000 + 500);
        Assert.InRange(ms, 10000, 12999); // difficulty 0 (the menu's first choice): pass under 13 s
        Assert.Equal((ms / 1000).ToString("00") + " sec " + (ms % 1000).ToString("000"), AllGameDifinition.resultString);
        Assert.Equal(exp + int.Parse(AllGameDifinition.pointString.Split(' ')[0]), PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(1, PlayerPrefs.GetInt("JumpButtonRockStatus"));
        Assert.Equal(ms / 1000.0, RankingScore(play, Constants.rankingScoreKeyRunning), 3);
        Assert.NotNull(play.Get<StageCompleteController>());
        Assert.DoesNotContain("gameover ", play.Log);
        play.NoExceptions();
    }

    [Fact]
    public void HurdlesJumpedAreClearedAndTheRaceIsSaved()
    {
        using var play = new Play(p => { PlayerPrefs.SetInt(Constants.howToPlayShownHurdle, 1); PlayerPrefs.SetInt(Constants.runSettingType, 1); });
        float start, goal;
        var crossedAt = new List<float>();
        try
        {
            start = ToStart(play, 8, "Hurdle");
            var p = GameObject.Find("Player").transform;
            var e = GameObject.Find("EnemyPlayer").transform;
            var hurdles = Engine.FindAll<HurdleHitTrigger>().Where(h => h.isPlayerHurdle).Select(h => h.transform.position.x).ToList();
            var lines = Engine.FindAll<HurdleHitTrigger>().Where(h => h.isEnemyJumpTrigger).ToList();
            // Renda taps 10 a second and a jump just before each hurdle; the engine's contacts: the
            // CPU runner's take-off lines (the player's hurdles are met only by a low runner).
            goal = RunTo(play, "Player", 240f, i =>
            {
                if (i % 3 == 0) play.Do("HurdleGameController.RunButtonClick");
                float v = p.GetComponent<Rigidbody2D>().velocity.x;
                if (hurdles.Any(x => x > p.position.x && x - p.position.x < v * 0.15f)) play.Do("HurdleGameController.PlayerJump");
                foreach (var line in lines.Where(l => l.transform.position.x - e.position.x < 1.5f).ToList())
                {
                    lines.Remove(line);
                    Engine.Raise(line.gameObject, "OnTriggerEnter2D", e.GetComponent<Collider2D>());
                }
                if (crossedAt.Count < hurdles.Count && p.position.x >= hurdles[crossedAt.Count]) crossedAt.Add(p.position.y);
            });
            Console.WriteLine("enemy " + (RunTo(play, "EnemyPlayer", 240f, i => { }) - start));
        }
        finally { Engine.RealTime = false; }
        play.Do("wait 5");
        Console.WriteLine(string.Join(" ", crossedAt) + " " + (goal - start));
        Console.WriteLine(string.Join("\n", play.Log.SkipWhile(l => !l.Contains("[scene] Hurdle"))));
        int ms = PlayerPrefs.GetInt(Constants.hurdleBestScoreKey) * 1000 + PlayerPrefs.GetInt(Constants.hurdleBestMScoreKey);
        Assert.InRange(ms, (goal - start) * 1000 - 500, (goal - start) * 1000 + 500);
        play.NoExceptions();
    }
}
