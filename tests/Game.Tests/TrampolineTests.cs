/*
 * Plays the trampoline event, menu number 12, with a fixed random seed. Open plays the nine demo
 * landings until the skip toggle appears and then starts the game. Jump scripts one flick, the tap
 * that stops the rotation and the landing, and returns the grade text. Camera checks the camera
 * position against a player object. The tests check grades, total points, lives, the remaining
 * count, whether the event ends in game over or stage complete, and the stored best score,
 * experience and ranking.
 */
using System;
using System.Collections.Generic;
using NCMB;
using StubEngine;
using UnityEngine;
using Xunit;

public class TrampolineTests
{
    /// <summary>
    /// Seeding UnityEngine.Random with 2 makes anything drawn from it repeat from run to run, so
    /// the exact grade lists can be asserted.
    /// </summary>
    private static readonly Action<Play> Fresh = p => { UnityEngine.Random.InitState(2); };

    // Into the event from the single menu; the demo's 9 landings show the skip toggle (first visit).
    private static TrampolineGameController Open(Play play)
    {
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "SingleMenu.SinglePlayStart 12", "wait 3");
        Assert.Equal("Trampoline", play.Scene);
        var c = play.Get<TrampolineGameController>("Trampoline");
        // The toggle must stay hidden for each of the nine demo landings and appear only after the
        // ninth.
        for (int i = 0; i < 9; i++) { Assert.False(c.DescriptionSkipToggle.gameObject.activeSelf); play.Do("hit TrampolineDesc PlayerDesc", "wait 1"); }
        Assert.True(c.DescriptionSkipToggle.gameObject.activeSelf);
        play.Do("set Toggle@DescriptionSkipToggle.isOn true", "TrampolineGameController@Trampoline.StartGame", "wait 1");
        return c;
    }

    // A flick (400 px in 0.04 s towards dx dy), the tap that stops the rotation after the given seconds,
    // the landing; gives the grade shown, marked x2 when the bonus light was on.
    private static string Jump(Play play, TrampolineGameController c, string flick, Action during = null)
    {
        var a = flick.Split(' ');
        // a[0] and a[1] scale a 400 px move from (375, 400); for "1 0" the touch goes to (775,
        // 400), and for "0 -1" it goes to (375, 0).
        play.Do("touch 375 400", "touch " + (375 + 400 * int.Parse(a[0])) + " " + (400 + 400 * int.Parse(a[1])), "release");
        during?.Invoke();
        // a[2] is how long the rotation runs before the stopping tap, and 0.3 s then passes before
        // the landing hit.
        play.Do("wait " + a[2], "touch 375 400", "release", "wait 0.3");
        // The bonus light is read before the landing hit, and "x2 " is put in front of the grade
        // when it is on.
        string bonus = play.Get<Light>("player").enabled ? "x2 " : "";
        play.Do("hit Trampoline player");
        // Trim removes the leftover spaces when there is no grade, so a jump that is not counted
        // gives "".
        string result = (bonus + c.ResultText.text + " " + c.RotationText.text).Trim();
        play.Do("wait 1.2");
        return result;
    }

    // The camera keeps the x the controller gives it and rises with the player above 6 units over the trampoline.
    private static void Camera(float x, string pair)
    {
        var cam = UnityEngine.Camera.main.transform.position;
        Assert.Equal(x, cam.x);
        // Expected y is max(0, y - 2) to three decimals: a player at y 1 gives 0, and one at y 10
        // gives 8.
        Assert.Equal(Math.Max(0f, GameObject.Find(pair).transform.position.y + 4f - 6f), cam.y, 3);
    }

    [Fact]
    public void SevenJumpsAreGradedByTheLandingAngleTheRotationsAndTheActionThenPass()
    {
        using var play = new Play(Fresh);
        var c = Open(play);
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
        Camera(0f, "player");
        // After a flick of only 0.4 s, both the grade and the remaining count stay empty.
        Assert.Equal("", Jump(play, c, "1 0 0.4")); // half a turn: not counted
        Assert.Equal("", c.RemainTimeText.text);
        // Right (paused, with the help demo, mid-air), right again, up, left, down, right twice.
        var results = new List<string> { Jump(play, c, "1 0 0.4", () =>
        {
            // Mid-air, opening the description and help moves the camera to x 50 on the demo
            // player, and closing the pause canvas brings it back to x 0.
            play.Do("wait 0.5", "TrampolineGameController@Trampoline.OpenDescription", "wait 1", "TrampolineGameController@Trampoline.OpenHelpCanvas", "wait 1.5");
            Camera(50f, "PlayerDesc");
            play.Do("set Toggle@DescriptionSkipToggle.isOn true", "TrampolineGameController@Trampoline.ClosePauseCanvas");
            Camera(0f, "player");
        }) };
        foreach (var j in new[] { "1 0 0.98", "0 1 1.28", "-1 0 1.0", "0 -1 0.9", "1 0 1.9", "1 0 0.94" }) results.Add(Jump(play, c, j));
        Assert.Equal(new[] { "x2 Perfect !!! 1 rotation", "Good 1 rotation", "Great !!! 1 rotation", "Perfect !!! 1 rotation", "Fault", "Great !!! 2 rotation", "Perfect !!! 1 rotation" }, results);
        // The x2 Perfect counts 2000, then 400 + 800 + 1000 + 0 + 1000 + 800, for a total of 6000.
        Assert.Equal((2 * 1000 + 400 + 800 + 1000 + 0 + 1000 + 800).ToString(), c.CurrentTotalPoint.text);
        Assert.Equal("0", c.RemainTimeText.text);
        Assert.False(c.LifeImage3.gameObject.activeSelf);
        play.Do("wait 3");
        Assert.Equal(6000, PlayerPrefs.GetInt(Constants.trampolineBestScoreKey));
        // (6000 - 4000) / 40 is 50, plus 300.
        Assert.Equal(exp + (6000 - 4000) / 40 + 300, PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(6000, Convert.ToInt32(Play.Ranked(Constants.rankingScoreKeyTrampoline)));
        // Points 350 P is the 50 + 300 experience, and the result string keeps a trailing space.
        Assert.Equal(("4000 P", "6000 P ", "350 P"), (AllGameDifinition.passString, AllGameDifinition.resultString, AllGameDifinition.pointString));
        Assert.Contains("stage complete controller", play.Log);
        play.NoExceptions();
    }

    [Fact]
    public void ThreeFaultsEndTheEventEarlyAndFail()
    {
        using var play = new Play(Fresh);
        var c = Open(play);
        Assert.Equal("Great !!! 1 rotation", Jump(play, c, "1 0 0.98"));
        for (int i = 0; i < 3; i++) Assert.EndsWith("Fault", Jump(play, c, "0 -1 0.9"));
        // With four jumps counted, three of the seven remain.
        Assert.Equal("3", c.RemainTimeText.text);
        Assert.False(c.LifeImage1.gameObject.activeSelf);
        // After the third fault a further flick starts no jump, so the last three log entries hold
        // no "pattern 1".
        play.Do("touch 375 400", "touch 775 400", "release");
        Assert.DoesNotContain("pattern 1", play.Log.GetRange(play.Log.Count - 3, 3)); // no more jumps
        play.Do("wait 3");
        Assert.Contains("gameover ", play.Log);
        Assert.DoesNotContain("stage complete controller", play.Log);
        // The single Great of 800 is the best score stored.
        Assert.Equal(800, PlayerPrefs.GetInt(Constants.trampolineBestScoreKey));
        play.NoExceptions();
    }

    [Fact]
    public void AThirdFaultOnTheLastJumpEndsTheEventOnce()
    {
        using var play = new Play(Fresh);
        var c = Open(play);
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
        // Four Greats and three faults use up all seven jumps, so the count reaches 0 on the same
        // landing that loses the last life.
        for (int i = 0; i < 4; i++) Jump(play, c, "1 0 0.98");
        for (int i = 0; i < 3; i++) Assert.EndsWith("Fault", Jump(play, c, "0 -1 0.9"));
        Assert.Equal("0", c.RemainTimeText.text);
        play.Do("wait 3");
        Assert.Single(play.Log, l => l == "gameover ");
        // Four Greats give 3200, so the gain is (3200 - 4000) / 40 = -20, plus 300.
        Assert.Equal(exp + (int.Parse(c.CurrentTotalPoint.text) - 4000) / 40 + 300, PlayerPrefs.GetInt(Constants.totalExpRemain));
        play.NoExceptions();
    }
}
