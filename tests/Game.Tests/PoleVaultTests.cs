using System;
using System.Collections.Generic;
using NCMB;
using StubEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PoleVaultTests
{
    private const string G = "PoleVaultGameController@GameController.";

    // Into the pole vault from the single menu (difficulty 0, pass 3 m), the demo played to its end and skipped.
    private static Play Open()
    {
        var play = new Play(p => { PlayerPrefs.SetInt(Constants.runSettingType, 1); });
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "SingleMenu.SinglePlayStart 9", "wait 3");
        Assert.Equal("PoleVault", play.Scene);
        var skip = play.Get<PoleVaultHowToPlay>().DescriptionSkipToggle.gameObject;
        Assert.False(skip.activeSelf); // shown when the demo has run
        play.Do("wait 2", "hit HowToPoleDown playerDesc", "hit HowToJumpReady playerDesc", "wait 0.5", "hit HowToJump playerDesc", "wait 1", "hit HowToJumpUp playerDesc", "wait 3.5");
        Assert.True(skip.activeSelf);
        Assert.Single(play.Log, l => l.StartsWith("rocket start")); // the demo's run starts once
        play.Do("set Toggle@DescriptionSkipToggle.isOn true");
        return play;
    }

    // One vault: the bar set (after a clear), the run, the plant, the jump, the jump up, and what the athlete meets.
    private static void Vault(Play play, bool jumpUp, string meets, params string[] height)
    {
        if (height.Length > 0) { play.Do(G + "StartGame"); play.Do(height); play.Do(G + "SetHeight"); }
        play.Do(G + "StartPoleVault", "wait 1", "key P", "key P", "key P", "wait 2", "hit PoleDownObject(Clone) player", "key Space", "wait 1");
        if (jumpUp) play.Do("key Space");
        play.Do("hit " + meets + " player", "wait 7");
    }

    private static string Score(Play play) { return play.Get<Text>("ScoreText").text; }

    [Fact]
    public void HeightsClearedScoreTheBestAndThreeMissesInARowEndItPassed()
    {
        using var play = Open();
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
        Vault(play, true, "TopPillar", "wait 0.5"); // a miss at the pass height, forgotten by the clear after it
        Vault(play, true, "ClearObj");
        Assert.Equal("3m000", Score(play));
        Vault(play, true, "ClearObj", G + "PushDownHeightUpButton", "wait 1.5", G + "PushUpHeightUpButton");
        Assert.Equal("3m600", Score(play));
        Vault(play, true, "ClearObj", G + "PushDownHeightDownButton", G + "PushUpHeightDownButton"); // a lower bar keeps the best
        Assert.Equal("3m600", Score(play));
        Vault(play, false, "ClearObj"); // no jump up: the bar is not cleared
        Assert.Contains("miss ? : JumpPoleReverse", play.Log);
        Vault(play, true, "TopPillar");
        Assert.DoesNotContain("stage complete controller", play.Log);
        Vault(play, true, "TopPillar");
        Assert.Contains("stage complete controller", play.Log);
        Assert.Equal(3.6f, PlayerPrefs.GetFloat(Constants.poleVaultBestScoreKey));
        Assert.Equal("3m600", AllGameDifinition.resultString);
        Assert.Equal(exp + (int)((3.6f - 3f) * 2.5f) + 400, PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(3.6f, Convert.ToSingle(Play.Ranked(Constants.rankingScoreKeyPoleVault)));
        play.NoExceptions();
    }

    [Fact]
    public void ThreeMissesWithNoHeightClearedFail()
    {
        using var play = Open();
        Vault(play, true, "TopPillar", "wait 0.5");
        Vault(play, false, "ClearObj");
        Vault(play, true, "TopPillar");
        Assert.Contains("gameover ", play.Log);
        Assert.Equal(-1, AllGameDifinition.playList[0]);
        Assert.False(PlayerPrefs.HasKey(Constants.poleVaultBestScoreKey));
        play.NoExceptions();
    }
}
