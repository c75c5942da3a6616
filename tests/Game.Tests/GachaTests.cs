/*
 * Tests the gacha scenes and the status level-up, each entered from the menu. To boots a Play with
 * a given exp and calls a menu entry; Exp and Tickets read the prefs, with 0 where unset; Prizes
 * counts prizes over both saved item lists; and Turn drags the handle round until the log records
 * a draw. The tests check what each draw costs in tickets and exp, that one prize is drawn per
 * draw or goal, and that a second turn or a keeper save draws nothing. The last test checks that
 * level-ups spend exp and lock once exp runs short.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GachaTests
{
    // From Title through the menu (its first visit adds 500 exp and 5 tickets) into a gacha scene.
    static Play To(string menuCall, int exp)
    {
        var play = new Play(p => PlayerPrefs.SetInt(Constants.totalExpRemain, exp));
        play.Do("Title.GoMenu", "wait 3", "Menu." + menuCall, "wait 3");
        return play;
    }

    static int Exp => PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
    static int Tickets => PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);

    // Every prize adds one to a slot of one of the two saved lists.
    static int Prizes()
    {
        // A list that was never saved counts as zero prizes.
        return new[] { "itemListKey", "gachaNormalItemListKey" }
            .Sum(k => PlayerPrefsUtils.GetObject<ItemList>(k)?.itemList.Sum() ?? 0);
    }

    // Turns the handle clockwise: drags each a little further round than the last, until it draws.
    static void Turn(Play p)
    {
        // At most 38 steps, stopping at the first "Gacha result" line. The angle falls 9 degrees a
        // step, from 170 down to -163, so the handle goes 333 degrees round.
        for (int k = 0; k < 38 && !p.Log.Any(l => l.StartsWith("Gacha result")); k++)
        {
            float t = (170 - 9 * k) * Mathf.Deg2Rad;
            // Invariant formatting writes the float coordinates with a dot whatever the machine's
            // culture. Step 0 gives the point at about 568.5 392.4.
            p.Do(FormattableString.Invariant($"drag GachaHandle 667 375 {667 + 100 * Mathf.Cos(t)} {375 + 100 * Mathf.Sin(t)}"));
        }
    }

    [Fact]
    public void SingleDrawPaysATicketRevealsThePrizeAndGoesBack()
    {
        using var play = To("NormalGacha", 0);
        Assert.Equal("Gacha", play.Scene);
        Turn(play);
        // The menu's 5 tickets drop to 4 and the exp stays at the 500 the menu gave, so the draw
        // was paid in tickets alone.
        Assert.Equal((4, 500, 1), (Tickets, Exp, PlayerPrefs.GetInt(Constants.missionGachaPlay, 0)));
        // The log is cleared so that the next Turn finds a new result line only if a second draw
        // happens.
        play.Log.Clear();
        Turn(play); // turned again while the prize falls: no second draw
        Assert.Equal(4, Tickets);
        // The prize hitting the GameController's trigger starts the reveal, and nine seconds
        // finish it.
        play.Do("wait 1", "hit GameController GachaResult", "wait 9");
        Assert.Equal(1, Prizes());
        var c = play.Get<GachaGameController>();
        Assert.True(c.RetryButton.gameObject.activeSelf && c.BackButton.gameObject.activeSelf);
        // The ticket text is "x", two spaces, then the count.
        Assert.Equal("x  " + Tickets, c.TicketCountText.text);
        Assert.Equal(Exp.ToString(), c.staminaObj.expText.text);
        play.Do("GachaGameController.BackToMenu", "wait 3");
        Assert.Equal("Menu", play.Scene);
        play.NoExceptions();
    }

    [Fact]
    public void TenPullNeedsThreeThousandThenRevealsTenPrizesAndEnds()
    {
        using var play = To("NormalTenGacha", 0);
        var c = play.Get<GachaGameController>();
        // With only the 500 from the menu, the first drag opens the no-exp canvas instead of
        // drawing.
        play.Do("drag GachaHandle 667 375 600 400");
        Assert.True(c.NoExpCanvas.gameObject.activeSelf);
        // Each ad adds 500, taking 500 to 1500.
        play.Do("GachaGameController.ShowAd", "GachaGameController.ShowAd");
        Assert.Equal((1500, "500 Exp Get !!"), (Exp, c.AdResultText.text));
        Turn(play);
        // Both the 5 tickets and the 1500 exp are gone, so together they paid for the ten-pull.
        Assert.Equal((0, 0), (Tickets, Exp));
        // The ten prizes land one second apart.
        for (int i = 0; i < 10; i++) play.Do("wait 1", "hit GameController GachaResult");
        play.Do("wait 30", "hit GameController GachaResult", "wait 1"); // a bounce after the tenth ends nothing again
        Assert.Equal(10, Prizes());
        Assert.True(c.RetryTenButton.gameObject.activeSelf);
        play.NoExceptions();
    }

    [Fact]
    public void SoccerGoalDrawsAPrizeAndAKeeperSaveDoesNot()
    {
        using var play = To("SoccerGacha", 0);
        Assert.Equal("Soccer", play.Scene);
        // Starting the kick costs one ticket, taking 5 to 4.
        play.Do("SoccerGameController.StartGache");
        Assert.Equal(4, Tickets);
        play.Do("drag SoccerBallKick 100 600 700 700"); // sideways over the half line: no kick
        Assert.Equal(Vector2.zero, play.Get<SoccerBall>().GetComponent<Rigidbody2D>().velocity);
        // A straight kick up the screen that raises the goal's top trigger.
        play.Do("drag SoccerBallKick 375 200 375 1000", "hit GoalTop SoccerBall", "wait 12");
        Assert.Equal((1, 1), (Prizes(), PlayerPrefs.GetInt(Constants.missionSoccerSuccess, 0)));
        // The retry kick is aimed to the left and stopped by the keeper, so the prize count stays
        // at 1.
        play.Do("SoccerGameController.RetryGame false", "wait 0.1", "SoccerGameController.StartGache",
            "drag SoccerBallKick 375 200 300 1000", "hit Keeper SoccerBall", "wait 2");
        var c = play.Get<SoccerGameController>();
        Assert.Equal(1, Prizes());
        Assert.True(c.HomeButton.gameObject.activeSelf && c.RetryButton.gameObject.activeSelf);
        play.Do("SoccerGameController.GoHome", "wait 3");
        Assert.Equal("Menu", play.Scene);
        play.NoExceptions();
    }

    [Fact]
    public void SoccerTenKicksDrawOnePrizePerGoalOnly()
    {
        using var play = To("SoccerTenGacha", 1500);
        play.Do("SoccerGameController.StartGache");
        // Starting with 1500 plus the menu's 500, the ten kicks take 5 tickets and 1500 exp,
        // leaving 500.
        Assert.Equal((0, 500), (Tickets, Exp));
        for (int i = 0; i < 10; i++)
            play.Do("drag SoccerBallKick 375 200 375 1000", "hit " + new[] { "GoalTop", "Keeper", "GoalPost" }[i % 3] + " SoccerBall", "wait 1.5");
        play.Do("wait 20");
        var c = play.Get<SoccerGameController>();
        Assert.Equal(("Success  :  4", "Failure  :  6", 4), (c.TenGachaSuccessText.text, c.TenGachaFailureText.text, Prizes()));
        Assert.True(c.RetryTenButton.gameObject.activeSelf);
        play.NoExceptions();
    }

    [Fact]
    public void StatusLevelUpSpendsExpRaisesTheLevelTheEventsReadAndLocksWhenShort()
    {
        // 300 plus the 500 from the menu visit gives 800 to spend.
        using var play = new Play(p => PlayerPrefs.SetInt(Constants.totalExpRemain, 300));
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenStatusCanvas", "wait 0.1");
        var s = play.Get<StatusUpController>();
        Assert.True(s.powerLevelUpButton.interactable);
        // Index 1 is speed, as the help page opened below for index 1 confirms.
        for (int i = 0; i < 2; i++) play.Do("StatusUpController.LevelUpDialogEnable 1", "StatusUpController.LevelUp");
        // Two speed level-ups spend 780 of the 800, leaving 20 and level 3.
        Assert.Equal((3, 20, 1), (PlayerPrefs.GetInt(Constants.speedLevelKey), Exp, PlayerPrefs.GetInt(Constants.missionLevelUp)));
        Assert.Equal(("Lv. 3", "660", "20"), (s.speedLevelText.text, s.speedLevelUpNeedText.text, play.Get<StaminaManager>("GameController").expText.text));
        // The next level needs 660, more than 20, so both level-up buttons lock.
        Assert.False(s.FixedCanvas.gameObject.activeSelf || s.speedLevelUpButton.interactable || s.powerLevelUpButton.interactable);
        // Base run speed scales by 1 plus level / 85.
        Assert.Equal(Constants.runBaseSpeed * (1 + 3 / 85f), SetPlayerStatus.Instance.GetRunBaseSpeed());
        play.Do("StatusUpController.OpenHelpCanvas 1");
        Assert.Equal("Running speed gets faster.", s.helpContentList[0].transform.Find("DescText").GetComponent<UnityEngine.UI.Text>().text);
        play.Do("StatusUpController.CloseHelpCanvas");
        Assert.False(s.StatusHelpCanvas.gameObject.activeSelf);
        play.Do("StatusUpController.CloseStatusUpCanvas", "wait 0.1");
        // The closed canvas destroyed the controller, and a destroyed object compares equal to
        // null.
        Assert.True(s == null);
        play.NoExceptions();
    }
}
