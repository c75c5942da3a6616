using System;
using System.Collections.Generic;
using System.Linq;
using NCMB;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultsTests
{
    // The player "me" (display name Me) and other players' records on the "highScore" store.
    private static void Me(Play p)
    {
        PlayerPrefs.SetString(Constants.userNameKey, "me");
        PlayerPrefs.SetString(Constants.userPasswordKey, "pw");
        PlayerPrefs.SetString(Constants.userDisplayNameKey, "Me");
        PlayerPrefs.SetInt(Constants.howToPlayShownRunning, 1);
    }

    private static void Others(int count, string key, Func<int, object> score)
    {
        for (int i = 0; i < count; i++)
        {
            var o = new NCMBObject("highScore");
            o["name"] = "u" + key + i;
            o["displayName"] = "P" + i;
            o[key] = score(i);
            o.SaveAsync();
        }
    }

    private static string Row(Transform row)
    {
        return string.Join(" ", new[] { "RankText", "NameText", "ScoreText" }.Select(n => row.Find(n).GetComponent<Text>().text));
    }

    // From the menu a 3-event (or count-event) decathlon (100 m, long jump, archery, ...) into its first event.
    private static void StartDecathlon(Play play, int count = 3)
    {
        play.Do("Title.GoMenu", "wait 3", "Menu.GoDecathlon", "DecathlonSelectController.DecathlonStart " + count, "wait 4");
        Assert.Equal("Ground", play.Scene);
    }

    [Fact]
    public void PassedEventShowsResultThenItsBoardAndNextGoesOnToTheNextEvent()
    {
        using var play = new Play(p => { Me(p); Others(102, "runScore", i => 9.5004 + i * 0.05); }); // no tie with a time in whole ms
        StartDecathlon(play, 5);
        play.Run100();
        play.Do("wait 5");
        double time = PlayerPrefs.GetInt(Constants.runningBestScoreSecKey) + PlayerPrefs.GetInt(Constants.runningBestScoreMsecKey) / 1000.0;
        Assert.Equal("13 sec 000", play.Get<StageCompleteController>().passText.text);
        Assert.Equal(AllGameDifinition.resultString, play.Get<StageCompleteController>().resultText.text);
        Assert.Equal(new[] { 2, 3, 4, 5 }, AllGameDifinition.playList);

        play.Do("wait 12");
        Assert.False(play.Get<StageCompleteController>().decathlonFiveCanvas.gameObject.activeSelf); // the run's summary shown and closed
        var board = play.Get<CommonRankingCanvasController>();
        Assert.True(board.GetComponent<Canvas>().enabled);
        Assert.Equal("100 m", board.rankingText.text);
        Assert.True(board.NextStageButon.gameObject.activeSelf && board.SaveButton.gameObject.activeSelf);
        var rows = play.Get<GetRankingData>().transform;
        int mine = Enumerable.Range(0, 102).Count(i => 9.5004 + i * 0.05 < time); // the faster ones
        Assert.Equal(100, rows.childCount);
        Assert.Equal("1 P0 9.500", Row(rows.GetChild(0)));
        Assert.Equal((mine + 1) + " Me " + time.ToString("0.000"), Row(rows.GetChild(mine)));
        Assert.Equal(new Color(255, 0, 0), rows.GetChild(mine).Find("Image").GetComponent<Image>().color);
        Assert.Equal("100 P98 14.400", Row(rows.GetChild(99)));

        play.Do("CommonRankingCanvasController.GoNextStage", "wait 4");
        Assert.Equal("LongJump", play.Scene);
        play.NoExceptions();
    }

    [Fact]
    public void FailedEventShowsGameOverAndItsBoardOnlyClosesBackToMenu()
    {
        using var play = new Play(Me);
        StartDecathlon(play);
        play.Walk("Running", 3); // three false starts
        play.Do("wait 5");
        Assert.Contains(StubEngine.Engine.FindAll<Canvas>(), c => c.name.StartsWith("GameOverCanvas"));
        Assert.Equal(-1, AllGameDifinition.playList[0]);

        play.Do("wait 8");
        var board = play.Get<CommonRankingCanvasController>();
        Assert.True(board.GetComponent<Canvas>().enabled);
        Assert.False(board.NextStageButon.gameObject.activeSelf || board.SaveButton.gameObject.activeSelf);

        play.Do("CommonRankingCanvasController.CloseRankingCanvas", "wait 4");
        Assert.Equal("Menu", play.Scene);
        Assert.Equal(new[] { 51 }, AllGameDifinition.playList);
        play.NoExceptions();
    }

    [Fact]
    public void MenuBrowserLoadsAllBoardsWithTheOwnRowShowingTheSavedBest()
    {
        using var play = new Play(p =>
        {
            Me(p);
            PlayerPrefs.SetInt(Constants.runningBestScoreSecKey, 15);
            PlayerPrefs.SetInt(Constants.runningBestScoreMsecKey, 20);
            PlayerPrefs.SetInt(Constants.archeryBestScoreKey, 42);
            Others(105, "runScore", i => 9.5 + (104 - i) * 0.05);
            Others(3, "totalScore", i => (i + 1) * 100);
        });
        play.Do("Title.GoMenu", "wait 4", "Menu.DisplayRanking", "wait 16");
        var content = play.Get<RankingCanvasController>().content.transform;
        Assert.Equal("1 P104 9.500", Row(content.GetChild(0)));
        Assert.Equal("100 P5 14.450", Row(content.GetChild(99)));
        Assert.Equal("- me 15.02", Row(content.GetChild(content.childCount - 1)));
        Assert.Equal(101, content.childCount);

        foreach (int type in new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 30, 50, 100, 1 })
        {
            play.Do("RankingCanvasController.SelectCompetition " + type);
            Assert.Contains("select competition : " + type + " : 99", play.Log);
            if (type == 3) Assert.Equal("- me 42", Row(Assert.Single(content.Cast<Transform>())));
            if (type == 100) Assert.Equal("1 P2 300|2 P1 200|3 P0 100|- me 0", string.Join("|", content.Cast<Transform>().Select(Row)));
        }
        play.NoExceptions();
    }

    [Fact]
    public void MenuBrowserStopsLoadingWhenTheBoardsCannotBeFetched()
    {
        using var play = new Play(Me);
        play.Do("Title.GoMenu", "wait 4");
        System.IO.File.WriteAllText(Environment.GetEnvironmentVariable("NCMB_DATA"), "down"); // the backend fails every request
        play.Do("Menu.DisplayRanking", "wait 3");
        var c = play.Get<RankingCanvasController>();
        Assert.False(c.LoadingView.gameObject.activeSelf);
        play.Do("RankingCanvasController.SelectCompetition 2", "wait 16");
        Assert.True(!c.LoadingView.gameObject.activeSelf && c.SelectButton.interactable);
    }

    [Fact]
    public void SetRankingDataCreatesThePlayersRecordOnceThenUpdatesItWithLevelsAndTotal()
    {
        using var play = new Play(p => { Me(p); PlayerPrefs.SetInt(Constants.speedLevelKey, 3); });
        var ranking = SingletonMonoBehaviour<RankingManager>.Instance;
        AllGameDifinition.playListCount = 3;
        ranking.setRankingData("me", "archeryScore", 250f);
        play.Do("wait 0.1");
        PlayerPrefs.SetInt(Constants.speedLevelKey, 4);
        ranking.setRankingData("me", "archeryScore", 0f, 900f);
        play.Do("wait 0.1");

        var query = new NCMBQuery<NCMBObject>("highScore");
        query.WhereEqualTo("name", "me");
        System.Collections.Generic.List<NCMBObject> found = null;
        query.FindAsync((list, e) => found = list);
        play.Do("wait 0.1");
        var me = Assert.Single(found);
        Assert.Equal(new object[] { "Me", 4L, 1L, 250L, 900L },
            new[] { "displayName", "RunLevel", "JumpLevel", "archeryScore", "totalThreeScore" }.Select(k => me[k]).ToArray());
        play.NoExceptions();
    }
}
