/*
 * Tests the long jump and the tripple jump, entered from the single-play menu. Enter seeds Random
 * and sets the difficulty and the how-to flag before boot, then skips the how-to. Each attempt is
 * a run-up through Play.RunUpTo, a jump, and Play.Land's landing x turned into metres. The tests
 * check the score texts, best, exp, ranking and end screen against those metres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NCMB;
using StubEngine;
using UnityEngine;
using Xunit;

public class JumpTests
{
    // From the menu into event n at a difficulty, past its how-to (seen before, so the skip toggle shows).
    private static Play Enter(int n, string shownKey, int difficulty, int seed = 0)
    {
        // The seed fixes the random events; the long jump test passes 2 and asserts that a mole
        // came up.
        var play = new Play(p => { PlayerPrefs.SetInt(shownKey, 1); PlayerPrefs.SetInt(Constants.trainingDifficulty, difficulty); UnityEngine.Random.InitState(seed); });
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "SingleMenu.SinglePlayStart " + n, "wait 3", "set Toggle@DescriptionSkipToggle.isOn true");
        return play;
    }

    private static Transform Athlete { get { return GameObject.Find("Player").transform; } }

    [Fact]
    public void LongJumpThreeJumpsFromTheRunwayAreMeasuredFromTheBoardAndTheBestPasses()
    {
        using var play = Enter(2, Constants.howToPlayShownLongJump, 0, 2);
        var c = play.Get<LongJumpGameController>();
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
        play.Do("LongJumpGameController.StartGame", "wait 1");
        float y = Athlete.position.y;
        var d = new float[3];
        int moles = 0;
        for (int k = 0; k < 3; k++)
        {
            // 3.5 seconds let the athlete go back to the runway before the next attempt.
            if (k > 0) play.Do("wait 3.5");
            // Frames run until the swinging gauge is within 0.01 of half full (200 frames at
            // most).
            for (int i = 0; i < 200 && Mathf.Abs(c.circleGuage.fillAmount - 0.5f) > 0.01f; i++) Engine.Frame(); // 45 degrees
            play.RunUpTo("LongJumpGameController", 70);
            play.Do("hit ground_canJump(Clone) Player");
            play.RunUpTo("LongJumpGameController", 88);
            Assert.Equal(y, Athlete.position.y); // still on the runway after the reset
            play.Do("LongJumpGameController.PlayerJump", "LongJumpGameController.PlayerJump"); // and the push in the air
            Play.Until(() => Athlete.GetComponent<Rigidbody2D>().velocity.y < 0f); // falling: the moles may come up
            play.Do("wait 0.02");
            // Each mole touched adds 300 exp, as the exp check below counts.
            if (Engine.FindAll<LongJumpLuckyItem>().Count > 0) { moles++; play.Do("hit Mogura(Clone) Player"); }
            // The board is at x 90 and one metre is 6.5 units, so a landing at 120 gives 30 / 6.5
            // ≈ 4.615 m.
            d[k] = (play.Land() - 90f) / 6.5f;
        }
        Assert.True(moles > 0, "no mole came up with this seed");
        // 4.615 becomes "4m615": the whole metres, "m", then the first three decimals.
        Assert.Equal(d.Select(m => (int)m + "m" + (m % 1).ToString("F3").Substring(2, 3)), new[] { c.firstScoreText.text, c.secondScoreText.text, c.thirdScoreText.text });
        float best = d.Max();
        Assert.True(best > 4f && best < 2 * d[0], string.Join(" ", d)); // passed, and no jump fed by a fall
        Assert.Equal(best, PlayerPrefs.GetFloat(Constants.jumpBestScoreKey), 3);
        // For a best of 4.615 the exp is (int)(0.615 × 10) = 6, plus 300 for passing and 300 for
        // each mole.
        Assert.Equal(exp + (int)((best - 4f) * 10) + 300 + 300 * moles, PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(best, Convert.ToSingle(Play.Ranked(Constants.rankingScoreKeyLongJump)), 3);
        Assert.Equal("4m000", AllGameDifinition.passString);
        Assert.Contains("stage complete controller", play.Log);
        play.Do("wait 5");
        Assert.NotNull(play.Get<Canvas>("StageCompleteCanvas(Clone)"));
        play.NoExceptions();
    }

    [Fact]
    public void TrippleJumpIsJudgedAgainstItsOwnMarkAfterThreeHopsAndATimedTap()
    {
        using var play = Enter(6, Constants.howToPlayShownTrippleJump, 2); // marks: long jump 10 m, tripple jump 24 m
        var c = play.Get<TrippleJumpGameController>();
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
        var best = new float[3];
        for (int round = 0; round < 3; round++)
        {
            play.Do(round == 0 ? "TrippleJumpGameController.GameStart" : "wait 3", "wait 1.52"); // the gauge swings on until the first run tap
            play.RunUpTo("TrippleJumpGameController", 50);
            play.Do("hit ground_canJump(Clone) Player");
            // Round 1 runs on to 70, past the 66 the other rounds use, and raises ground_jump with
            // no tap, which scores the round as a fault.
            play.RunUpTo("TrippleJumpGameController", round == 1 ? 70 : 66);
            if (round == 1)
            {
                play.Do("hit ground_jump(Clone) Player");
                continue;
            }
            play.Do("TrippleJumpGameController.PlayerJump");
            // The three landings are the hop, the step and the jump; the last landing's x is the
            // round's mark.
            play.Land();
            if (round == 0) // tapped as he lands: more power
            {
                play.Do("TrippleJumpGameController.PlayerJump");
                Assert.Equal("Success! PowerUp", play.Get<TrippleJumpPlayer>().jumpUpResultText.text);
            }
            play.Land();
            // Measured from x 70 at 5 units a metre: a landing at 150 gives 16 m.
            best[round] = (play.Land() - 70f) / 5f;
        }
        Assert.Equal("fault", c.secondScoreText.text);
        float d = System.Math.Max(best[0], best[2]);
        Assert.True(d > 10f && d < 24f, "distance " + d);
        Assert.Equal(d, PlayerPrefs.GetFloat(Constants.trippleJumpBestScoreKey), 3);
        // Short of the 24 m mark the exp is negative, 10 a metre under 19 m and 20 from there: 16
        // m gives -80 + 800 = 720, and 20 m gives -80 + 800.
        Assert.Equal(exp + (int)((d - 24f) * (d < 19f ? 10 : 20)) + 800, PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(d, Convert.ToSingle(Play.Ranked(Constants.rankingScoreKeyTrippleJump)), 3);
        Assert.Contains("gameover ", play.Log);
        play.Do("wait 5");
        Assert.Equal(-1, AllGameDifinition.playList[0]); // the game-over screen is up
        play.NoExceptions();
    }
}
