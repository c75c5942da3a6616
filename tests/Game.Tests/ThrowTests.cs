/*
 * Drives the javelin and hammer events end to end through the Play harness. Open goes from the
 * title through the single menu into an event by number, and the asserts tie 4 to Javelin and 7 to
 * Hammer. Each test then skips the description and scripts runs, throws, drags and landing hits
 * with timed waits and Play.Until polling. Finally it checks the score texts, the best score and
 * experience in PlayerPrefs, the ranking entry and the log. Each Play is held in a using so it is
 * disposed when the test ends.
 */
using System;
using System.Collections.Generic;
using NCMB;
using StubEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ThrowTests
{
    /// <summary>
    /// prefs is handed to the Play constructor, so it runs before any menu step; the javelin test
    /// uses it to set the run setting type to 1.
    /// </summary>
    private static Play Open(int ev, Action<Play> prefs = null)
    {
        var play = new Play(prefs);
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "SingleMenu.SinglePlayStart " + ev, "wait 4");
        return play;
    }

    private static string Text(Play play, string name) { return play.Get<Text>(name).text; }

    [Fact]
    public void JavelinFastAndSlowRunsThenAFoulKeepTheBestAndPass()
    {
        using var play = Open(4, p => PlayerPrefs.SetInt(Constants.runSettingType, 1));
        Assert.Equal("Javelin", play.Scene);
        play.Do("wait 5", "hit HowToStartLine HowToPlayer", "wait 1");
        Assert.True(play.Get<Toggle>("DescriptionSkipToggle").gameObject.activeSelf);
        play.Do("set Toggle@DescriptionSkipToggle.isOn true", "JavelinGameController.StartGame", "wait 1.52"); // the gauge at 45 degrees
        // Experience is read only after StartGame, so the final check counts only what this event
        // adds.
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
        var player = play.Get<JavelinPlayer>().transform;
        var spear = play.Get<JavelinSpear>().transform;
        // Three runs: run 0 taps again on every poll, run 1 taps once, and run 2 taps once and
        // then runs past the line instead of throwing.
        foreach (int run in new[] { 0, 1, 2 }) // rapid taps; one tap; one tap over the line
        {
            play.Do("JavelinGameController.RunButtonClick");
            // Play.Until polls the lambda until it returns true, so for run 0 each poll is also
            // one more run-button tap.
            Play.Until(() => { if (run == 0) play.Do("JavelinGameController.RunButtonClick"); return player.position.x > 10f; });
            play.Do("hit groundObj(Clone) Player");
            Assert.True(play.Get<Button>("ThrowButton").interactable);
            // Runs 0 and 1 stop at 58 to throw, while run 2 goes on to 60 so the player reaches
            // groundStartObj, is hit there and leaves the loop without a throw.
            Play.Until(() => { if (run == 0) play.Do("JavelinGameController.RunButtonClick"); return player.position.x > (run == 2 ? 60f : 58f); });
            if (run == 2) { play.Do("hit groundStartObj(Clone) Player"); break; }
            play.Do("JavelinGameController.JavelinThrow");
            // Waits until the spear has dropped below the player before the ground hit registers
            // the landing.
            Play.Until(() => spear.position.y < player.position.y);
            play.Do("hit GameController Spear", "wait 2.1");
        }
        var scores = new[] { Text(play, "firstScoreText"), Text(play, "secondScoreText") };
        // Each of the first two scores must read like "62 m 345", and they must differ because the
        // runs differ.
        Assert.All(scores, s => Assert.Matches(@"^\d+ m \d{3}$", s));
        Assert.NotEqual(scores[0], scores[1]);
        Assert.Equal("fault", Text(play, "thirdScoreText"));
        float best = PlayerPrefs.GetFloat(Constants.javelinBestScoreKey);
        Assert.Contains(AllGameDifinition.resultString, scores);
        Assert.StartsWith((int)best + " m ", AllGameDifinition.resultString);
        // With a best of 62.4, (int)(62.4 - 35) is 27, so the expected experience is exp + 27 +
        // 300.
        Assert.Equal(exp + (int)(best - 35f) + 300, PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(best, Convert.ToSingle(Play.Ranked(Constants.rankingScoreKeyJavelin)));
        Assert.Contains("stage complete controller", play.Log);
        play.NoExceptions();
    }

    [Fact]
    public void HammerLongAndShortSwingsThenTheCountdownRunsOutAndItPasses()
    {
        using var play = Open(7);
        Assert.Equal("Hammer", play.Scene);
        play.Do("wait 4.5");
        // Five demo hits on the how-to trigger come before the skip toggle is set.
        for (int i = 0; i < 5; i++) play.Do("hit HowToTrigger HowToHammerHead");
        play.Do("wait 1", "set Toggle@DescriptionSkipToggle.isOn true", "HammerGameController.StartGame");
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
        var move = play.Get<HammerMove>();
        var thrown = play.Get<HammerGroundMove>("HammerObj").transform;
        var e = new PointerEventData { position = Vector2.zero };
        move.OnBeginDrag(e);
        // Thirty drag steps of 40 px each end at (1200, 1200), with a frame after each step: the
        // long swing.
        for (int i = 1; i <= 30; i++) { e.position = new Vector2(40f * i, 40f * i); move.OnDrag(e); Engine.Frame(); }
        move.OnEndDrag(e);
        var cam = Camera.main;
        float widest = 0f;
        // Keeps the widest orthographic size seen while the hammer is in the air, until it falls
        // below y 0.
        Play.Until(() => { widest = Math.Max(widest, cam.orthographicSize); return thrown.position.y < 0f; });
        Assert.True(widest > 14f + 5f + 1f, "" + widest); // past the first second's zoom-out, it widens while the hammer climbs
        // The second throw is a short drag from (0, 0) to (200, 200).
        play.Do("hit GameController HammerObj", "wait 3.1", "drag HammerMove 0 0 200 200");
        Play.Until(() => thrown.position.y < 0f);
        Assert.True(cam.orthographicSize < 14f, "" + cam.orthographicSize); // zoomed back in as this throw fell too
        play.Do("hit GameController HammerObj", "wait 3.1");
        // The third swing only begins a drag and never ends it, so once the 8.1 s wait lets the
        // countdown run out, the throw reads Fault and the third score shows "-".
        move.OnBeginDrag(new PointerEventData());
        play.Do("wait 8.1");
        Assert.Equal("Fault", Text(play, "ThrowResultText"));
        Assert.Equal("-", Text(play, "thirdScoreText"));
        string first = Text(play, "firstScoreText");
        Assert.Matches(@"^\d+m\d{3}$", first);
        Assert.Matches(@"^\d+m\d{3}$", Text(play, "secondScoreText"));
        Assert.NotEqual(first, Text(play, "secondScoreText"));
        float best = PlayerPrefs.GetFloat(Constants.hammerBestScoreKey);
        Assert.StartsWith((int)best + "m", first);
        Assert.True(best >= 20f);
        // With a best of 50 the gain is (50-20)*2 = 60; with 95 it is (95-20)*4 = 300; 300 is then
        // added in both cases.
        Assert.Equal(exp + (int)((best - 20f) * (best < 90 ? 2 : 4)) + 300, PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(best, Convert.ToSingle(Play.Ranked(Constants.rankingScoreKeyHammer)));
        Assert.Contains("stage complete controller", play.Log);
        play.NoExceptions();
    }
}
