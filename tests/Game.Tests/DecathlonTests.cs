/*
 * Drives a three-event decathlon run (Running, Long jump, Archery) through the stub engine, from
 * the menu to its summary. StartThree boots a Play whose prefs mark two how-tos as seen, and each
 * event helper plays one event to its end; between events the ranking canvas's GoNextStage moves
 * the run on. The first test reads each event's points from AllGameDifinition.pointString and
 * checks the summary texts, total, saved best, exp and ranking record. The second saves the run
 * after its first event, resets the statics as a new process would have them, boots Title again
 * and resumes the run at the long jump.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NCMB;
using StubEngine;
using UnityEngine;
using Xunit;

public class DecathlonTests
{
    // A player who has seen the running and long-jump how-tos; from the menu a 3-event run (Running,
    // Long jump, Archery) into its first event.
    private static Play StartThree()
    {
        // Play runs this before SceneTable.Boot, so the prefs are already set when the Title scene
        // starts.
        var play = new Play(p =>
        {
            PlayerPrefs.SetInt(Constants.howToPlayShownRunning, 1);
            PlayerPrefs.SetInt(Constants.howToPlayShownLongJump, 1);
        });
        // The argument 3 picks the three-event run; the four seconds let its first event's scene
        // load.
        play.Do("Title.GoMenu", "wait 3", "Menu.GoDecathlon", "DecathlonSelectController.DecathlonStart 3", "wait 4");
        return play;
    }

    // The played events' sequences (from RunningTests, JumpTests, TargetTests), each to its end.
    private static void Running(Play play) { play.Run100(); }

    /// <summary>
    /// Three attempts: a normal run-up and jump, then one that raises ground_jump with no jump (the
    /// trigger the tripple jump test faults on), then one from x 80 with a single tap.
    /// </summary>
    private static void LongJump(Play play)
    {
        play.Do("set Toggle@DescriptionSkipToggle.isOn true", "LongJumpGameController.StartGame", "wait 0.5");
        play.RunUpTo("LongJumpGameController", 50);
        play.Do("hit ground_canJump(Clone) Player");
        play.RunUpTo("LongJumpGameController", 88);
        play.Do("LongJumpGameController.PlayerJump", "LongJumpGameController.PlayerJump");
        play.Land();
        play.Do("wait 3");
        play.RunUpTo("LongJumpGameController", 90);
        play.Do("hit ground_jump(Clone) Player", "wait 3", "wait 0.1");
        play.RunUpTo("LongJumpGameController", 80);
        play.Do("LongJumpGameController.PlayerJump", "wait 0.4");
        play.Land();
    }

    /// <summary>
    /// StartThree does not mark the archery how-to as seen, so twelve seconds pass before the skip
    /// toggle is set.
    /// </summary>
    private static void Archery(Play play)
    {
        play.Do("wait 12", "set Toggle@DescriptionSkipToggle.isOn true");
        play.Archery();
    }

    [Fact]
    public void ThreeEventRunFilesEachEventsPointsAndEndsWithTheSummaryBestExpAndRanking()
    {
        using var play = StartThree();
        int exp = PlayerPrefs.GetInt(Constants.totalExpRemain);
        var points = new List<int>();
        // Each pair is the scene the run must be in and the helper that plays it, in the run's
        // order.
        foreach (var (scene, game) in new (string, Action<Play>)[] { ("Ground", Running), ("LongJump", LongJump), ("Archery2", Archery) })
        {
            Assert.Equal(scene, play.Scene);
            game(play);
            // The wait lets the event's result reach the ranking canvas; GoNextStage then loads
            // the next event or the summary.
            play.Do("wait 17", "CommonRankingCanvasController.GoNextStage", "wait 4");
            // pointString reads like "123 P"; its first word is the event's points.
            points.Add(int.Parse(AllGameDifinition.pointString.Split(' ')[0]));
        }
        int total = points[0] + points[1] + points[2];
        var summary = play.Get<StageCompleteController>();
        // Each event's name and score are joined with a space and the four parts with "|", so any
        // misplaced text shows in the one string.
        Assert.Equal("RendaBattleScene " + points[0] + " P|JumpBattleScene " + points[1] + " P|ArcheryBattleScene " + points[2] + " P|" + total + " P          +  BONUS   300P",
            string.Join("|", summary.firstCompTextFromdecathlonThreeCanvas.text + " " + summary.firstScoreTextFromdecathlonThreeCanvas.text,
                summary.secondCompTextFromdecathlonThreeCanvas.text + " " + summary.secondScoreTextFromdecathlonThreeCanvas.text,
                summary.thirdCompTextFromdecathlonThreeCanvas.text + " " + summary.thirdScoreTextFromdecathlonThreeCanvas.text, summary.totalPointTextFromdecathlonThreeCanvas.text));
        Assert.Equal(total, AllGameDifinition.totalPoint);
        Assert.Equal(total, PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey));
        // Exp rises by the run's total plus the 300 bonus the summary shows.
        Assert.Equal(exp + total + 300, PlayerPrefs.GetInt(Constants.totalExpRemain));
        object ranked = null;
        // The callback only runs on a later frame, which the wait below supplies.
        new NCMBQuery<NCMBObject>("highScore").FindAsync((List<NCMBObject> l, NCMBException e) => ranked = l[0][Constants.rankingScoreKey3Decathlon]);
        play.Do("wait 0.1");
        Assert.Equal(total, Convert.ToInt32(ranked));

        // The run's board, then back to the menu.
        Assert.Equal("Decathlon 3", Engine.FindAll<CommonRankingCanvasController>().Find(c => c.GetComponent<Canvas>().enabled).rankingText.text);
        // Closing the board returns to the menu scene.
        play.Do("CommonRankingCanvasController.CloseRankingCanvas", "wait 4");
        Assert.Equal("Menu", play.Scene);
        play.NoExceptions();
    }

    [Fact]
    public void RunSavedAfterItsFirstEventIsOfferedAfterARestartAndResumesAtTheNextEvent()
    {
        using var play = StartThree();
        Running(play);
        play.Do("wait 17");
        // After the first event, totalPoint holds the running points alone.
        int total = AllGameDifinition.totalPoint;
        // Saving leaves the run and goes back to the menu.
        play.Do("CommonRankingCanvasController.SaveDecathlonData", "wait 4");
        Assert.Equal("Menu", play.Scene);

        // The app started again: its statics as a new process has them, the run's dictionaries gone.
        AllGameDifinition.difficulty = 1;
        // Difficulty is set to 1 rather than the run's 0, so the pass mark checked below has to
        // come from the saved run.
        AllGameDifinition.isDecathlon = false;
        AllGameDifinition.playList = null;
        AllGameDifinition.DecathlonDictionary = null;
        AllGameDifinition.DecathlonScoreDictionary = null;
        AllGameDifinition.playListCount = AllGameDifinition.playListCurrentNum = AllGameDifinition.totalPoint = 0;
        // Booting Title without a new Play keeps this Play's prefs and NCMB files, which hold the
        // saved run.
        SceneTable.Boot("Title");
        play.Do("Title.GoMenu", "wait 3", "Menu.GoDecathlon");
        Assert.True(play.Get<Menu>().DecathlonResumeCanvas.gameObject.activeSelf);
        play.Do("Menu.ResumeDecathlon", "wait 4");

        Assert.Equal("LongJump", play.Scene);
        var c = play.Get<LongJumpGameController>();
        Assert.Equal("4m000", c.passScoreText.text); // difficulty 0, as the run began
        Assert.Equal(total + " P", c.totalPointText.text);
        // Only long jump and archery are left to play, and the run stands at its second event.
        Assert.Equal(new[] { 2, 3 }, AllGameDifinition.playList);
        Assert.Equal(2, AllGameDifinition.playListCurrentNum);
        // Events not yet played have -1 as their score.
        Assert.Equal("RendaBattleScene:" + total + " JumpBattleScene:-1 ArcheryBattleScene:-1",
            string.Join(" ", AllGameDifinition.DecathlonScoreDictionary.Select(kv => kv.Key + ":" + kv.Value)));
        // Once the run has resumed, the saved-run flag reads 0.
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.decathlonFlag));
        play.NoExceptions();
    }
}
