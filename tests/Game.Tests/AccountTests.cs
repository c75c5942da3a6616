/*
 * Tests that drive the game through a Play harness with scripted steps (calling a script's method,
 * waiting seconds, setting a control's value, dragging an object) and then check the scene, the
 * saved PlayerPrefs, the current NCMB user and what the UI shows. Each test builds its own Play.
 * Some pass a callback that seeds PlayerPrefs, an environment variable or an NCMB user; the
 * assertions below then expect the title to start from that data. Several tests end with
 * NoExceptions, so each run must also finish without an exception.
 */
using System;
using System.Linq;
using NCMB;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// Starts a login whose callback stores any error, then runs one engine frame so the callback
    /// can fire. If the callback has not run in that frame, error stays null and this returns true.
    /// </summary>
    private static bool CanLogIn(string name, string pw)
    {
        NCMBException error = null;
        NCMBUser.LogInAsync(name, pw, e => error = e);
        StubEngine.Engine.Frame();
        return error == null;
    }

    [Fact]
    public void FirstMenuSignsUpAGeneratedUserWithItsDisplayName()
    {
        using var play = new Play();
        play.Do("Title.GoMenu", "wait 3");
        Assert.Equal("Menu", play.Scene);
        string name = PlayerPrefs.GetString(Constants.userNameKey), display = PlayerPrefs.GetString(Constants.userDisplayNameKey);
        // The pattern admits Player1 through Player10000 with no leading zero: [1-9][0-9]{0,3}
        // covers 1..9999 and the second branch covers 10000 alone.
        Assert.Matches("^Player([1-9][0-9]{0,3}|10000)$", display);
        Assert.Equal(name, NCMBUser.CurrentUser.UserName);
        // The generated display name is stored on the signed-up user under the "userDisplayName"
        // key, not only in PlayerPrefs.
        Assert.Equal(display, NCMBUser.CurrentUser["userDisplayName"]);
        Assert.True(CanLogIn(name, PlayerPrefs.GetString(Constants.userPasswordKey)));
        Assert.False(play.Get<Menu>().InitialCanvas.gameObject.activeSelf);
        play.NoExceptions();
    }

    [Fact]
    public void OtherSignUpErrorClearsTheCredentialsAndGoesBackToTitle()
    {
        // NCMB_DATA is set to the system temp folder before the title runs, and the test then
        // expects a sign-up failure that is not the duplicate-name error.
        using var play = new Play(p => Environment.SetEnvironmentVariable("NCMB_DATA", System.IO.Path.GetTempPath()));
        play.Do("Title.GoMenu", "wait 2.5");
        Assert.True(play.Get<Menu>().ErrorText.gameObject.activeSelf);
        // None of the three credential keys may remain after the failure, so the next start has no
        // half-saved account.
        Assert.False(PlayerPrefs.HasKey(Constants.userNameKey) || PlayerPrefs.HasKey(Constants.userPasswordKey) || PlayerPrefs.HasKey(Constants.userDisplayNameKey));
        // The error stays on screen until about 4 s in all, and then the title scene returns.
        play.Do("wait 1.5");
        Assert.Equal("Title", play.Scene);
    }

    [Fact]
    public void NameRunModeAndButtonLayoutAreSavedAndPlaceTheEventButtons()
    {
        // Only a password is seeded, so no name is saved and the title opens on the name dialog.
        using var play = new Play(p => PlayerPrefs.SetString(Constants.userPasswordKey, "pw"));
        Assert.Equal("Please register your name.", play.Get<Text>("titleText").text);
        play.Do("set InputField.text Runner", "FirstDialog.SaveTextForTitle", "wait 1");
        Assert.Equal("Let's proceed to the next step.", play.Get<Text>("titleText").text);
        Assert.Equal("Runner", PlayerPrefs.GetString(Constants.userNameKey));
        Assert.True(play.Get<FirstDialog>().nextButton.interactable);
        // The saved name logs in with the seeded password "pw", so sign-up used that password
        // rather than a generated one.
        Assert.True(CanLogIn("Runner", "pw"));

        // Dropdown index 1 is the tap-to-accelerate mode, and it is saved as the int 1 checked
        // below.
        play.Do("FirstDialog.GoNextButtonPositionCanvas", "set Dropdown@RunSettingDropdown.value 1");
        Assert.Equal("Tap the button continuously to accelerate.", play.Get<Text>("runSettingText").text);
        play.Do("FirstDialog.SaveRunSettings");
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.runSettingType));

        // Each drag ends at its last two numbers, which are the positions expected below. The
        // expected sizes fit size = slider × 600 (0.75 gives 450, and the 0.25 jump slider gives
        // the 150 checked later). The right-left scale fits slider × 2 (0.75 gives 1.5).
        play.Do("drag RunButtonPosition 700 -300 500 -200", "set Slider@RunSizeSlider.value 0.75", "drag JumpButtonPosition -700 -300 -600 -250",
            "set Slider@JumpSizeSlider.value 0.25", "FirstDialog.GoToRightCanvas", "drag TimingButtonPosition 821 0 800 100", "FirstDialog.GoToRightCanvas",
            "drag RightAndLeftButtonPosition 604 -249 550 -200", "set Slider@RightLeftSizeSlider.value 0.75", "set Toggle@ReverseToggle.isOn true",
            "FirstDialog.SaveButtonPosition");
        // The keys are compared in order. float.NaN as the default makes a key that was never
        // saved fail instead of reading as 0.
        Assert.Equal(new[] { 500f, -200f, 450f, 450f, -600f, -250f, 800f, 100f, 550f, -200f, 1.5f },
            new[] { Constants.runButtonPosX, Constants.runButtonPosY, Constants.runButtonScaleX, Constants.runButtonScaleY, Constants.jumpButtonPosX,
                Constants.jumpButtonPosY, Constants.timingButtonPosX, Constants.timingButtonPosY, Constants.rightLeftButtonPosX,
                Constants.rightLeftButtonPosY, Constants.rightLeftButtonScale }.Select(k => PlayerPrefs.GetFloat(k, float.NaN)));
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.rightLeftButtonReverse));
        // Saving the layout also sets missionButtonPosChange to 1.
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.missionButtonPosChange));
        play.Do("wait 3");
        Assert.Equal("Title", play.Scene);

        // The 100 m places its buttons from the saved layout: the run button where it was dragged and
        // sized, the right button beside the pair's centre, lower when reversed, sized by the scale.
        AllGameDifinition.playList = new[] { 1 };
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        play.Do("wait 4");
        var run = play.Get<SetButtonPosition>("runButton");
        Assert.Equal(new Vector3(500f, -200f, 0f), run.transform.localPosition);
        Assert.Equal(new Vector2(450f, 450f), run.GetComponent<RectTransform>().sizeDelta);
        // Run mode 2 is chosen inside the 100 m before the right tap button is checked.
        play.Do("PlayerRun.SelectRunToggle 2");
        var right = play.Get<SetButtonPosition>("rightTapImage");
        // Both values come from the saved right-left layout, which is position (550, -200), scale
        // 1.5 and reversed.
        Assert.Equal(new Vector3(775f, -293.75f, 0f), right.transform.localPosition);
        Assert.Equal(new Vector2(450f, 450f), right.GetComponent<RectTransform>().sizeDelta);

        // The long jump places its jump button where it was dragged and sized.
        AllGameDifinition.playList = new[] { 2 };
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        play.Do("wait 4");
        var jump = play.Get<SetButtonPosition>("JumpButton");
        Assert.Equal(new Vector3(-600f, -250f, 0f), jump.transform.localPosition);
        // The jump size 150 × 150 comes from the 0.25 slider set during the dialog.
        Assert.Equal(new Vector2(150f, 150f), jump.GetComponent<RectTransform>().sizeDelta);
        play.NoExceptions();
    }

    [Fact]
    public void TakenNameShowsDuplicateErrorAndAnEmptyNameDoesNothing()
    {
        // A user named "Taken" is signed up in the setup, so that name is already in use when the
        // dialog tries it.
        using var play = new Play(p =>
        {
            PlayerPrefs.SetString(Constants.userPasswordKey, "pw");
            new NCMBUser { UserName = "Taken", Password = "other" }.SignUpAsync(e => { });
        });
        // The input is still empty here: saving shows no loading canvas and stores no name.
        play.Do("FirstDialog.SaveTextForTitle", "wait 1.5");
        var dialog = play.Get<FirstDialog>();
        Assert.False(dialog.LoadingCanvas.gameObject.activeSelf);
        Assert.False(PlayerPrefs.HasKey(Constants.userNameKey));

        play.Do("set InputField.text Taken", "FirstDialog.SaveTextForTitle", "wait 1");
        Assert.True(dialog.ErrorCanvas.gameObject.activeSelf);
        Assert.Equal("Duplicate Error.", dialog.errorText.text);
        // A duplicate name must neither be saved nor unlock the next button.
        Assert.False(PlayerPrefs.HasKey(Constants.userNameKey) || dialog.nextButton.interactable);
    }

    [Fact]
    public void FirstMenuOfTheDayGivesTheBonusOnce()
    {
        // The previous login date is yesterday, so this menu is the first of a new day and
        // continues the streak.
        using var play = new Play(p =>
        {
            PlayerPrefs.SetInt(Constants.totalExpRemain, 100);
            PlayerPrefs.SetInt(Constants.gachaFreeTicketCount, 1);
            PlayerPrefs.SetInt("LoginCount", 9);
            PlayerPrefs.SetInt("ContinuousLoginCount", 3);
            PlayerPrefs.SetString("PreviousLoginDate", DateTime.Now.Date.AddDays(-1).ToString());
        });
        play.Do("Title.GoMenu", "wait 3");
        int[] Counts() => new[] { PlayerPrefs.GetInt(Constants.totalExpRemain), PlayerPrefs.GetInt(Constants.gachaFreeTicketCount),
            PlayerPrefs.GetInt("LoginCount"), PlayerPrefs.GetInt("ContinuousLoginCount"), PlayerPrefs.GetInt(Constants.missionLoginTenDays) };
        // The expected counts are exp 100 → 600, free tickets 1 → 6, LoginCount 9 → 10,
        // ContinuousLoginCount 3 → 4, and missionLoginTenDays 1.
        Assert.Equal(new[] { 600, 6, 10, 4, 1 }, Counts());
        var bonus = play.Get<LoginBonusController>();
        Assert.StartsWith("eyeBrow", bonus.eyeBrowImage.sprite.name);
        Assert.StartsWith("mouth", bonus.mouthImage.sprite.name);
        play.Do("LoginBonusController.CloseCanvas");
        Assert.False(bonus.gameObject.activeSelf);

        // Reloading the menu on the same day must leave every count as it was and keep the bonus
        // canvas hidden.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        play.Do("wait 0.1");
        Assert.Equal(new[] { 600, 6, 10, 4, 1 }, Counts());
        Assert.False(play.Get<Menu>().LoginBonusCanvas.gameObject.activeSelf);
        play.NoExceptions();
    }

    [Fact]
    public void VolumesAreAppliedAtStartAndTheOptionSlidersSetAndSaveThem()
    {
        using var play = new Play(p => { PlayerPrefs.SetFloat(Constants.soundVolumeBgm, 0.5f); PlayerPrefs.SetFloat(Constants.soundVolumeSe, 1f); });
        var mixer = play.Get<AudioForTitle>().mixer;
        float Db(string name) { mixer.GetFloat(name, out float v); return v; }
        // All four volume pairs in this test fit dB = 90 × value − 80: 0.5 gives -35, 1 gives 10,
        // 0.25 gives -57.5 and 0 gives -80.
        Assert.Equal((-35f, 10f), (Db("BgmVolume"), Db("SeVolume")));

        play.Do("Title.GoMenu", "wait 3", "Menu.OpenOptionDialot",
            "set Slider@BgmSlider.value 0.25", "set Slider@SeSlider.value 0");
        // The option dialog drives the same mixer object that the title set up, so levels carry
        // across scenes.
        Assert.Same(mixer, play.Get<AudioAdjuster>().mixer);
        Assert.Equal((-57.5f, -80f), (Db("BgmVolume"), Db("SeVolume")));
        play.Do("AudioAdjuster.SetVolume");
        // Defaults of -1 make a key that SetVolume failed to write fail the check.
        Assert.Equal((0.25f, 0f), (PlayerPrefs.GetFloat(Constants.soundVolumeBgm, -1f), PlayerPrefs.GetFloat(Constants.soundVolumeSe, -1f)));
        play.NoExceptions();
    }

    [Theory]
    [InlineData("Japanese", "タップしてスタート")]
    [InlineData("ChineseSimplified", "点击开始")]
    [InlineData("English", "Tap to start")]
    public void TitleTextFollowsTheSystemLanguage(string language, string text)
    {
        // GAME_LANGUAGE chooses the language the game sees. The finally block clears it so later
        // tests get the default.
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
        try
        {
            using var play = new Play();
            Assert.Equal(text, play.Get<Text>("StartText").text);
        }
        finally { Environment.SetEnvironmentVariable("GAME_LANGUAGE", null); }
    }

    [Fact]
    public void MenuPanelsShowTheCollectionStatusMyPageAndGachaSelect()
    {
        using var play = new Play(p =>
        {
            // The owned list has 20 slots, and only slot 0 holds a count (2).
            var owned = new ItemList { itemList = new int[20] };
            owned.itemList[0] = 2;
            PlayerPrefsUtils.SetObject("gachaNormalItemListKey", owned);
            PlayerPrefs.SetInt(Constants.totalExpRemain, 1000);
        });
        play.Do("Title.GoMenu", "wait 3", "Menu.OpenCollectionCanvas");
        Assert.Equal("x  2", play.Get<Image>("Item0").transform.Find("Text").GetComponent<Text>().text);
        var slot1 = play.Get<Image>("Item1");
        // A slot that is not owned keeps its sprite but shows a count of 0 and is tinted black at
        // alpha 100/255, while an owned slot stays white.
        Assert.Equal(("normal1", "x  0", new Color(0f, 0f, 0f, 100f / 255f)), (slot1.sprite.name, slot1.transform.Find("Text").GetComponent<Text>().text, slot1.color));
        Assert.Equal(Color.white, play.Get<Image>("Item0").color);
        play.Do("Menu.CloseCollectionCanvas", "Menu.OpenStatusCanvas");
        Assert.False(play.Get<Menu>().CollectionCanvas.gameObject.activeSelf);
        // 1500 is the seeded 1000 plus the 500 that the first menu of the day adds, as the login
        // bonus test shows.
        Assert.Equal("1500", play.Get<StatusUpController>().totalExpText.text);

        play.Do("Menu.ShowAd");
        Assert.True(play.Get<Menu>().MypageCanvas.gameObject.activeSelf);
        // PlayerPrefs is changed while My Page is open, and closing it must refresh the stamina
        // manager's exp text from the new value.
        PlayerPrefs.SetInt(Constants.totalExpRemain, 2000);
        play.Do("Menu.CloseMypageCanvas");
        Assert.Equal("2000", play.Get<StaminaManager>().expText.text);
        Assert.False(play.Get<Menu>().MypageCanvas.gameObject.activeSelf);

        play.Do("Menu.PlayGacha");
        // The five tickets are the ones the day's login bonus adds to an empty count.
        Assert.Equal("x  5", play.Get<Menu>().GachaTicketCountText.text);
        play.Do("Menu.CloseGachaSelectCanvas");
        Assert.False(play.Get<Menu>().GachaSelectCanvas.gameObject.activeSelf);
        play.NoExceptions();
    }

    [Fact]
    public void DebugToolsDeleteAllDataAndGrantTheDebugItems()
    {
        using var play = new Play();
        play.Do("Title.GoMenu", "wait 3", "ForDebug.GetDebugItem");
        // The debug grant fills the first 14 of 16 slots with 10 through 23 and leaves the last
        // two at 0.
        Assert.Equal(new[] { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 0, 0 }, PlayerPrefsUtils.GetObject<ItemList>("itemListKey").itemList);
        play.Do("ForDebug.debugDelete");
        Assert.False(PlayerPrefs.HasKey(Constants.userNameKey) || PlayerPrefs.HasKey("itemListKey") || PlayerPrefs.HasKey(Constants.totalExpRemain));
        play.NoExceptions();
    }
}
