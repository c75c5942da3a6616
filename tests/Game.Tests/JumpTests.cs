using System.Collections.Generic;
using NCMB;
using StubEngine;
using UnityEngine;
using Xunit;

public class JumpTests
{
    // From the menu into event n at a difficulty, past its how-to (seen before, so the skip toggle shows).
    private static Play Enter(int n, string shownKey, int difficulty)
    {
        var play = new Play(p => { PlayerPrefs.SetInt(shownKey, 1); PlayerPrefs.SetInt(Constants.trainingDifficulty, difficulty); });
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "SingleMenu.SinglePlayStart " + n, "wait 3", "set Toggle@DescriptionSkipToggle.isOn true");
        return play;
    }

    private static Transform Athlete { get { return GameObject.Find("Player").transform; } }

    // Taps run every 0.1 s until the athlete reaches x (after a retry the runway holds him up again).
    private static void RunTo(Play play, string controller, float x)
    {
        play.Do("set Rigidbody2D@Player.gravityScale 0", controller + ".RunButtonClick");
        for (int i = 0; i < 500 && Athlete.position.x < x; i++) play.Do(controller + ".RunButtonClick", "wait 0.08");
    }

    // Waits until the athlete comes down to the runway and raises his touch on the GameController's landing trigger.
    private static float Land(Play play)
    {
        var body = Athlete.GetComponent<Rigidbody2D>();
        play.Do("wait 0.3");
        for (int i = 0; i < 500 && (body.velocity.y >= 0 || Athlete.position.y > 0); i++) play.Do("wait 0.02");
        play.Do("hit GameController Player");
        return Athlete.position.x;
    }

    private static float Ranked(string key)
    {
        float score = -1;
        new NCMBQuery<NCMBObject>("highScore").FindAsync((List<NCMBObject> l, NCMBException e) => score = System.Convert.ToSingle(l[0][key]));
        Engine.Frame();
        return score;
    }

    [Fact]
    public void LongJumpBestOfThreeJumpsWithAFoulAndTheMoleBonusPasses()
    {
        using var play = Enter(2, Constants.howToPlayShownLongJump, 0);
        var c = play.Get<LongJumpGameController>();
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
        play.Do("LongJumpGameController.StartGame", "wait 0.5");
        RunTo(play, "LongJumpGameController", 50);
        play.Do("hit ground_canJump(Clone) Player");
        RunTo(play, "LongJumpGameController", 85);
        play.Do("LongJumpGameController.PlayerJump", "wait 0.3", "LongJumpGameController.PlayerJump");
        float first = (Land(play) - 90f) / 6.5f;
        Assert.Equal((int)first + "m" + (first % 1).ToString("F3").Substring(2, 3), c.firstScoreText.text);

        play.Do("wait 3");
        RunTo(play, "LongJumpGameController", 90);
        play.Do("hit ground_jump(Clone) Player");
        Assert.Equal("fault", c.secondScoreText.text);

        play.Do("wait 3", "wait 0.1"); // a low angle this time
        RunTo(play, "LongJumpGameController", 80);
        play.Do("LongJumpGameController.PlayerJump", "wait 0.4");
        foreach (var mole in Engine.FindAll<LongJumpLuckyItem>(true)) mole.gameObject.SetActive(true); // PlayerFalling's 1-in-3 draw
        play.Do("wait 0.02", "hit Mogura(Clone) Player");
        float third = (Land(play) - 90f) / 6.5f;
        Assert.True(first > third && first > 4f && third > 0f, first + " " + third);

        Assert.Equal(first, PlayerPrefs.GetFloat(Constants.jumpBestScoreKey), 3);
        Assert.Equal(exp + (int)((first - 4f) * (first < 9f ? 10 : 20)) + 300 + 300, PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(first, Ranked(Constants.rankingScoreKeyLongJump), 3);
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
            play.Do(round == 0 ? "TrippleJumpGameController.GameStart" : "wait 3", "wait 0.1"); // the gauge swings on until the first run tap
            RunTo(play, "TrippleJumpGameController", 50);
            play.Do("hit ground_canJump(Clone) Player");
            if (round == 1)
            {
                RunTo(play, "TrippleJumpGameController", 70);
                play.Do("hit ground_jump(Clone) Player");
                continue;
            }
            play.Do("TrippleJumpGameController.PlayerJump");
            Land(play);
            if (round == 0) // tapped as he lands: more power
            {
                play.Do("TrippleJumpGameController.PlayerJump");
                Assert.Equal("Success! PowerUp", play.Get<TrippleJumpPlayer>().jumpUpResultText.text);
            }
            Land(play);
            best[round] = (Land(play) - 70f) / 5f;
        }
        Assert.Equal("fault", c.secondScoreText.text);
        float d = System.Math.Max(best[0], best[2]);
        Assert.True(d > 10f && d < 24f, "distance " + d);
        Assert.Equal(d, PlayerPrefs.GetFloat(Constants.trippleJumpBestScoreKey), 3);
        Assert.Equal(exp + (int)((d - 24f) * (d < 19f ? 10 : 20)) + 800, PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(d, Ranked(Constants.rankingScoreKeyTrippleJump), 3);
        Assert.Contains("gameover ", play.Log);
        play.Do("wait 5");
        Assert.Equal(-1, AllGameDifinition.playList[0]); // the game-over screen is up
        play.NoExceptions();
    }
}
