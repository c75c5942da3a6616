using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NCMB;
using StubEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TargetTests
{
    // Into the event from the single menu (difficulty 0), the how-to demo run to its end.
    private static Play Open(int ev, params string[] demo)
    {
        var play = new Play(p => { UnityEngine.Random.InitState(13); });
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "SingleMenu.SinglePlayStart " + ev, "wait 12");
        play.Do(demo);
        Assert.True(play.Get<Toggle>("DescriptionSkipToggle").gameObject.activeSelf);
        play.Do("set Toggle@DescriptionSkipToggle.isOn true");
        return play;
    }

    // Each of the ten targets hit by one shot as it comes up, until the boss appears.
    private static void TenTargetsUntilTheBoss(Play play)
    {
        for (int i = 0; i < 10; i++)
        {
            Play.Until(() => Engine.FindAll<ShootingTarget>().Count > 0);
            play.Do("hit RockOnImage ShootingTarget(Clone)", "hit RockOnImage ShootingTarget(Clone) stay", "ShootingStartBullet.StartBullet", "hit RockOnImage ShootingTarget(Clone) exit");
        }
        Play.Until(() => Engine.FindAll<ShootingBossController>().Count > 0);
    }

    private static List<int> Points(Play play, string prefix)
    {
        return play.Log.Where(l => l.StartsWith(prefix)).Select(l => (int)float.Parse(l.Substring(prefix.Length).Split(' ')[0], CultureInfo.InvariantCulture)).ToList();
    }

    [Fact]
    public void ArcheryRoundsScoreWhereTheArrowLandsAndTheItemsHitThenPass()
    {
        using var play = Open(3);
        Assert.Equal("Archery2", play.Scene);
        var arrow = Engine.FindAll<ArcheryHowToPlay>(true)[0].arrow.transform.position; // the demo's arrow left the view at its right edge
        Assert.InRange(arrow.x, 0f, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f)).x + 1f);
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
        play.Archery();
        var points = Points(play, "point : ");
        Assert.Equal(new[] { 598, 412, 356, 0, 412 }, points.Take(5)); // centre +100; mini targets x4; the fast one missed
        Assert.InRange(points[5], 550, 850);
        Assert.InRange(points[6], 400, 700);
        int total = points.Sum();
        Assert.Equal(total.ToString(), play.Get<Text>("totalPointText").text);
        Assert.Equal(total, PlayerPrefs.GetInt(Constants.archeryBestScoreKey));
        Assert.Equal(exp + total / 100 + 400, PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(total, Convert.ToInt32(Play.Ranked(Constants.rankingScoreKeyArchery)));
        Assert.Equal(1, PlayerPrefs.GetInt("JavelinButtonRockStatus"));
        Assert.Contains("stage complete controller", play.Log);
        play.NoExceptions();
    }

    [Fact]
    public void ArcheryCountdownRunOutAndMissedShotsScoreNothingAfterAnItemHitAndFail()
    {
        using var play = Open(3);
        play.Do("ArcheryGameController2.OpenDescription", "wait 12", "set Toggle@DescriptionSkipToggle.isOn true");
        Assert.Equal(2, play.Log.Count(l => l == "StartHowToPlay")); // the reopened demo starts once
        play.Do("ArcheryGameController2.GameStart", "drag ArcheryRockOnMove 667 375 668 376 hold", "wait 6");
        Assert.Contains("time up", play.Log);
        for (int i = 0; i < 6; i++)
        {
            play.Do("wait 2", "ArcheryGameController2.NextPlay", "wait 1");
            if (i == 5) play.Do("hit RockOnTrigger Mushroom exit"); // round 12 hides round 8's items
            if (i == 4) play.Do("drag ArcheryRockOnMove 667 375 668 376 hold", "hit RockOnTrigger Mushroom", "hit RockOnTrigger Mushroom stay", "drop ArcheryRockOnMove");
            else play.Do("drag ArcheryRockOnMove 667 375 400 100");
        }
        play.Do("wait 2");
        var points = Points(play, "point : ");
        Assert.InRange(points[5], 550, 850); // round 8's item; every other shot missed
        Assert.All(points.Where((p, i) => i != 5), p => Assert.Equal(0, p));
        Assert.Equal(points[5].ToString(), play.Get<Text>("totalPointText").text);
        Assert.Contains("gameover ", play.Log);
        Assert.Equal(points[5], PlayerPrefs.GetInt(Constants.archeryBestScoreKey));
        play.NoExceptions();
    }

    [Fact]
    public void ShootingTenTargetsThenTheBossKilledLateInItsCountdownPassWithTheBossBonus()
    {
        using var play = Open(11, "hit RockOnMoveImage rightEnemy", "wait 4", "hit RockOnMoveImage leftEnemy", "wait 2");
        Assert.Equal("Shooting", play.Scene);
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
        play.Do("ShootingGameController.GameStart");
        TenTargetsUntilTheBoss(play);
        play.Do("wait 18", "ShootingStartBullet.StartBullet", "hit RockOnImage BossTarget1", "hit RockOnImage BossTarget1 stay");
        play.Do("ShootingStartBullet.StartBullet", "ShootingStartBullet.StartBullet", "ShootingStartBullet.StartBullet", "wait 2");
        int total = Points(play, "point : ").Sum() + 1000;
        Assert.Equal(3, play.Log.Count(l => l == "shooting hit")); // one weak point hit by 3 shots; the other two miss
        Assert.Equal(3 + 3 * 2, play.Log.Count(l => l == "mis shot1"));
        Assert.Equal("x  6", play.Get<Text>("shootingRemainCountText").text);
        Assert.Equal(total.ToString(), play.Get<Text>("shootingMiniPointText").text);
        Assert.Equal(total, PlayerPrefs.GetInt(Constants.shootingBestScoreKey));
        Assert.Equal(exp + (total - 1500) / 25 + 400, PlayerPrefs.GetInt(Constants.totalExpRemain));
        Assert.Equal(total, Convert.ToInt32(Play.Ranked(Constants.rankingScoreKeyShooting)));
        Assert.Equal(1, PlayerPrefs.GetInt("TrampolineRockStatus"));
        Assert.Contains("stage complete controller", play.Log);
        Assert.Single(play.Log, l => l.StartsWith("current score : ")); // judged once: the boss's countdown stops at its death
        play.NoExceptions();
    }

    [Fact]
    public void ShootingBossCountdownRunOutThenTheLastShotsJudgeTheGameOnce()
    {
        using var play = Open(11, "hit RockOnMoveImage rightEnemy", "wait 4", "hit RockOnMoveImage leftEnemy", "wait 2");
        play.Do("ShootingGameController.GameStart");
        TenTargetsUntilTheBoss(play);
        play.Do("wait 25");
        Assert.Single(play.Log, l => l.StartsWith("current score : "));
        for (int i = 0; i < 10; i++) play.Do("ShootingStartBullet.StartBullet", "wait 0.5");
        Assert.Single(play.Log, l => l.StartsWith("current score : "));
        play.NoExceptions();
    }

    [Fact]
    public void ShootingNineteenMissedShotsThenAHitWithTheLastEndTheGameAndFail()
    {
        using var play = Open(11, "hit RockOnMoveImage rightEnemy", "wait 4", "hit RockOnMoveImage leftEnemy", "wait 2");
        play.Do("ShootingGameController.GameStart", "PauseCanvasController.OpenPauseCanvas", "wait 5");
        Assert.Empty(Engine.FindAll<ShootingTarget>());
        play.Do("PauseCanvasController.ClosePauseCanvas");
        for (int i = 0; i < 19; i++) play.Do("ShootingStartBullet.StartBullet");
        Assert.Equal("Miss", play.Get<Text>("pointText").text);
        Assert.DoesNotContain("gameover ", play.Log);
        Play.Until(() => Engine.FindAll<ShootingTarget>().Count > 0);
        play.Do("hit RockOnImage ShootingTarget(Clone)", "hit RockOnImage ShootingTarget(Clone) stay", "ShootingStartBullet.StartBullet");
        Assert.Contains("gameover ", play.Log);
        int point = Points(play, "point : ").Single();
        Assert.Contains("current score : " + point, play.Log); // the last hit counts though its count-up has not run
        Assert.Equal(point, PlayerPrefs.GetInt(Constants.shootingBestScoreKey));
        play.NoExceptions();
    }
}
