using NCMB;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SavedUserLogsInAtTitleAndGoMenuReachesMenuThroughLoading()
    {
        using var play = new Play(p =>
        {
            PlayerPrefs.SetString(Constants.userNameKey, "runner1");
            PlayerPrefs.SetString(Constants.userPasswordKey, "pw1");
            var user = new NCMBUser { UserName = "runner1", Password = "pw1" };
            user.SignUpAsync(e => { });
            StubEngine.Engine.Frame();
            NCMBUser.LogOutAsync(e => { });
            StubEngine.Engine.Frame();
        });
        play.Do("wait 0.1");
        Assert.Equal("runner1", NCMBUser.CurrentUser.UserName);
        Assert.DoesNotContain(play.Log, l => l.Contains("login error"));

        play.Do("Title.GoMenu");
        Assert.Equal(new[] { 51 }, AllGameDifinition.playList);
        play.Do("wait 0.1");
        Assert.Equal("Loading", play.Scene);
        play.Do("wait 3");
        Assert.Equal("Menu", play.Scene);
        play.NoExceptions();
    }

    [Fact]
    public void WrongSavedPasswordLogsOutRetriesOnceAndTriesASignUp()
    {
        using var play = new Play(p =>
        {
            PlayerPrefs.SetString(Constants.userNameKey, "runner1");
            PlayerPrefs.SetString(Constants.userPasswordKey, "wrong");
            new NCMBUser { UserName = "runner1", Password = "pw1" }.SignUpAsync(e => { });
        });
        play.Do("wait 0.1");
        Assert.Equal(2, play.Log.FindAll(l => l.StartsWith("UserAuth login error : ") && l.Contains("E401002")).Count);
        Assert.Contains(play.Log, l => l.StartsWith("UserAuth signUp error : ") && l.Contains("E409001"));
        Assert.Null(NCMBUser.CurrentUser);
    }
}
