using System;
using System.Collections.Generic;
using System.Linq;
using NCMB;
using StubEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CurlingTests
{
    private static Play Open(Action<Play> prefs)
    {
        var play = new Play(prefs);
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "SingleMenu.SinglePlayStart 5", "wait 3");
        return play;
    }

    private static Transform Stone { get { return GameObject.Find("Curling").transform; } }

    // One end: the stone dragged to the throw area and flicked dx (and dy) pixels in a third of a second; the floor
    // triggers raised as it passes them, strokes over it (sweeps) between the first two. Gives what the
    // end should score, once it is judged, and waits for the next end.
    private static int Throw(Play play, int dx, int dy = 0, int sweeps = 0)
    {
        int restarts = play.Log.Count(l => l == "restart game");
        play.Do("touch 292 375", "drag CurlingController 292 375 600 375 hold", "touch 700 375", "CurlingStartThrow.PointerEnter",
            "wait 0.26", "touch " + (700 + dx) + " " + (375 + dy), "release", "drop CurlingController");
        Func<bool> over = () => play.Log.Contains("next stage?") || play.Log.Count(l => l == "restart game") > restarts;
        foreach (var (floor, x) in new[] { ("CurlingFloor2", 0f), ("CurlingFloor3", 15f), ("CurlingFloor4", 30f) })
        {
            Play.Until(() => Stone.position.x >= x || over());
            if (over()) break;
            play.Do("hit " + floor + " Curling");
            if (sweeps > 0 && x == 0f) play.Do("drag CurlingSweeping 400 400" + string.Concat(Enumerable.Repeat(" 400 440 400 400", sweeps)));
        }
        Play.Until(over);
        int expected = Expected();
        if (!play.Log.Contains("next stage?")) play.Do("wait 3.1");
        return expected;
    }

    // What the end should score: the stones nearest the house, while they are the player's, by their
    // distance; the thrown stone counts twice when it is the special (lit) one.
    private static int Expected()
    {
        var t = GameObject.Find("CurlingTarget").transform.position;
        var stones = GameObject.Find("CurlingList").transform.Cast<Transform>().Where(s => s.gameObject.activeSelf).Append(Stone);
        return stones.Select(s => (v: 10f - (Math.Abs(s.position.x - t.x) + Math.Abs(s.position.y - t.y)), s)).OrderByDescending(p => p.v)
            .TakeWhile(p => !p.s.name.StartsWith("CurlingEnemy"))
            .Sum(p => (int)(p.v * 30f) * (p.s == Stone && Stone.GetComponent<Light>().enabled ? 2 : 1));
    }

    private static string Text(Play play, string name) { return play.Get<Text>(name).text; }

    [Fact]
    public void AFirstPlayWatchesTheDemoThenThreeEndsAreScoredSavedAndPassed()
    {
        using var play = Open(null);
        Assert.Equal("Curling", play.Scene);
        var skip = play.Get<CurlingController>().DescriptionSkipToggle;
        Assert.False(skip.gameObject.activeSelf);
        Play.Until(() => skip.gameObject.activeSelf);
        play.Do("set Toggle@DescriptionSkipToggle.isOn true", "CurlingController.GameStart");
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
        int first = Throw(play, 205), second = Throw(play, 205, 0, 6); // straight to the button; swept up
        Throw(play, 205, 150); // angled: off the sheet, the end is not judged
        Assert.InRange(Stone.position.y, 5f, 6f);
        play.Do("wait 6");
        Assert.Equal(first + " P", Text(play, "firstResultText"));
        Assert.Equal(second + " P", Text(play, "secondResultText"));
        Assert.NotEqual(first, second);
        Assert.Equal("", Text(play, "thirdResultText"));
        int total = first + second;
        Assert.InRange(total, 1000, 3000);
        Assert.Equal(total + " P", Text(play, "ScoreText"));
        Assert.Equal(total, PlayerPrefs.GetInt(Constants.curlingBestScoreKey));
        Assert.Equal(exp + total / 60 + 500, PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(total + " P", AllGameDifinition.resultString);
        Assert.NotNull(play.Get<StageCompleteController>());
        Assert.Equal(total, Convert.ToInt32(Play.Ranked(Constants.rankingScoreKeyCurling)));
        play.NoExceptions();
    }

    [Fact]
    public void AnEndLostToTheOtherSideDoesNotKeepTheNextEndFromScoringAndTooFewPointsFail()
    {
        using var play = Open(p => { PlayerPrefs.SetInt(Constants.howToPlayShownCurling, 1); PlayerPrefs.SetInt(Constants.trainingDifficulty, 2); });
        play.Do("set Toggle@DescriptionSkipToggle.isOn true", "CurlingController.GameStart");
        Assert.Equal(0, Throw(play, 120)); // short of the house: the other side's stones are nearest
        Assert.Equal("0 P", Text(play, "firstResultText"));
        Assert.All(GameObject.Find("CurlingList").GetComponentsInChildren<SpriteRenderer>(), s => Assert.Equal(1f, s.color.a)); // the stones that blinked in the count show again
        int second = Throw(play, 205); // on the button
        Assert.True(second >= 270);
        Assert.Equal(second + " P", Text(play, "secondResultText"));
        Throw(play, 205, -150);
        play.Do("wait 6");
        Assert.Contains("gameover ", play.Log);
        Assert.Empty(Engine.FindAll<StageCompleteController>());
        play.NoExceptions();
    }
}
