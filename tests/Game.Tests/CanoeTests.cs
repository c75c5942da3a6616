/*
 * Tests that play the canoe shooter through the Play harness. Open reaches the game through the
 * single menu and its demo, with UnityEngine.Random seeded to 5 so the waves come out the same on
 * each run. Because gates, the item carrier and the boss arrive on their own timing, the tests
 * poll with Play.Until, using helpers that look objects up through the engine, and then fire the
 * collisions with hit steps. They check the score text, the saved best score and ranking, the
 * experience given and the game-over path.
 */
using System;
using System.Collections.Generic;
using NCMB;
using StubEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CanoeTests
{
    // Into the canoe (difficulty 0) from the single menu; the demo's canoe passes its gate, then skip.
    // The demo's subtitles are in the system language (English) from its first step to the gate's.
    private static Play Open()
    {
        // A fixed seed makes the random-driven spawns repeat, so the step timings below find the
        // same enemies each run.
        var play = new Play(p => { UnityEngine.Random.InitState(5); });
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenSingleMenuCanvas", "SingleMenu.SinglePlayStart 10", "wait 3");
        Assert.Equal("Tilt the smartphone to the right and proceed to the right.", play.Get<Text>("howToSubText").text);
        play.Do("wait 12");
        Assert.Equal("Move and pass through the gate.", play.Get<Text>("howToSubText").text);
        Assert.False(Active("DescriptionSkipToggle"));
        Assert.Empty(Engine.FindAll<CanoeMiniEnemyBullet>(true)); // the waves' ships shoot only a delay after they are placed
        play.Do("hit HowToPlayer HowToGateLine", "wait 3");
        // The skip toggle shows only after the demo's canoe has passed its gate.
        Assert.True(Active("DescriptionSkipToggle"));
        play.Do("set Toggle@DescriptionSkipToggle.isOn true", "CanoeGameController.GameStart");
        return play;
    }

    /// <summary>
    /// Looks up whether any Transform returned by FindAll carries the name.
    /// </summary>
    private static bool Active(string name) { return Engine.FindAll<Transform>().Exists(t => t.name == name); }

    // A gate come down to the canoe (y -3) and not passed yet.
    private static bool GateAtCanoe() { return Engine.FindAll<CanoeTrigger>().Exists(t => t.triggerType == 1 && t.GetComponent<BoxCollider2D>().enabled && t.transform.position.y < -2.5f); }

    private static string Score(Play play) { return play.Get<Text>("canoePointText").text; }

    [Fact]
    public void CanoeShotEnemiesGatesItemAndBossScoreThenTheGoalPasses()
    {
        using var play = Open();
        Assert.Equal("Canoe", play.Scene);
        play.Do("wait 4");
        foreach (var e in new[] { "EnemyA1", "EnemyA2", "EnemyA3" }) play.Do("hit PlayerBullet(Clone) " + e);
        play.Do("wait 1.1");
        // Each of the three shot enemies is worth 50.
        Assert.Equal("150", Score(play)); // three gains inside one count-up
        // Seven gates are passed. After the first the item carrier is shot and its item taken, and
        // after the fourth the boss is fought.
        for (int g = 0; g < 7; g++)
        {
            Play.Until(GateAtCanoe);
            play.Do("hit Player GateSuccess", "wait 1.1");
            if (g == 0)
            {
                Play.Until(() => Active("ItemEnemy"));
                play.Do("wait 0.5", "hit PlayerBullet(Clone) ItemEnemy", "wait 1.1", "hit Player Item(Clone)", "wait 1.1");
                Assert.Contains("item get : 1", play.Log);
            }
            if (g == 3)
            {
                Play.Until(() => Active("Enemy"));
                play.Do("CanoeGameController.LaserBeam");
                // Four laser hits must be enough to remove the boss.
                for (int i = 0; i < 4; i++) play.Do("hit playerLaserBeam Enemy");
                Assert.False(Active("Enemy"));
                play.Do("wait 1.1");
            }
        }
        Assert.Equal("7700", Score(play)); // 3 x 50 + 7 gates x 500 + carrier 50 + item 2000 + boss 2000
        // triggerType 3 is the goal, waited for until it comes down past y -2.5.
        Play.Until(() => Engine.FindAll<CanoeTrigger>().Exists(t => t.triggerType == 3 && t.transform.position.y < -2.5f));
        play.Do("hit Player GoalLine", "wait 10");
        Assert.Equal(7700, PlayerPrefs.GetInt(Constants.canoeBestScorePointKey));
        Assert.Equal(1, PlayerPrefs.GetInt("ShootingRockStatus"));
        Assert.Equal("503 P", AllGameDifinition.pointString); // (7700 - 7000) / 200 + 500
        Assert.Equal(500 + 503, PlayerPrefs.GetInt(Constants.totalExpRemain)); // the day's login bonus and this run
        // The ranking stores the score in a form that converts to a float equal to 7700.
        Assert.Equal(7700, Convert.ToSingle(Play.Ranked(Constants.rankingScoreKeyCanoe)));
        Assert.Contains("stage complete controller", play.Log);
        play.NoExceptions();
    }

    [Fact]
    public void CanoePausedThenAMissedGateAndTwoRamsEndTheRunInGameOver()
    {
        using var play = Open();
        // Six paused seconds must spawn no gate.
        play.Do("CanoeGameController.OpenPauseCanvas", "wait 6");
        Assert.False(Active("Gate(Clone)"));
        play.Do("CanoeGameController.ClosePauseCanvas", "wait 4", "hit PlayerBullet(Clone) EnemyA2", "wait 1.1");
        Play.Until(GateAtCanoe);
        play.Do("hit Player LeftGate", "wait 1.1");
        Assert.Equal("0", Score(play)); // 50 - 500, not below 0
        play.Do("key RightArrow", "key RightArrow", "key UpArrow");
        // From the canoe's y of -3, two RightArrow frames give x 0.2 and one UpArrow frame gives y
        // -2.9.
        Assert.InRange(Vector2.Distance(new Vector2(0.2f, -2.9f), play.Get<Transform>("Player").position), 0f, 1e-4f); // 0.1 a frame
        // Two rams by enemies end the run.
        play.Do("hit Player EnemyA1", "wait 1.1", "hit Player EnemyA3", "wait 10");
        Assert.False(Active("Player"));
        Assert.Contains("gameover ", play.Log);
        // A run that ends in game over saves no best score.
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.canoeBestScorePointKey));
        play.NoExceptions();
    }

    [Fact]
    public void CanoeDemoReopenedFromTheGameShootsFromOneLoop()
    {
        using var play = Open();
        play.Do("CanoeGameController.OpenDescription", "wait 4");
        Assert.Equal(40, Engine.FindAll<CanoeBullet>().FindAll(b => b.isGui).Count); // a volley of 2 every 0.1 s, each living 2 s
        play.NoExceptions();
    }

    [Fact]
    public void CanoeShieldTakenFromTheCarriersItemFadesWhenHit()
    {
        using var play = Open();
        Play.Until(() => Active("ItemEnemy"));
        play.Do("wait 0.5", "hit PlayerBullet(Clone) ItemEnemy");
        Play.Until(() => play.Get<Text>("ItemNameText").text == "Shield");
        play.Do("hit Player Item(Clone)");
        Play.Until(() => Active("Enemy"));
        play.Do("hit Defense Enemy"); // the boss rams the shield: 2 of its 5 points
        // An alpha of 0.6 matches the 3 of 5 points left, compared to three decimal places.
        Assert.Equal(0.6f, play.Get<SpriteRenderer>("Defense").color.a, 3);
        play.NoExceptions();
    }
}
