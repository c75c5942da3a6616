/*
 * Runs the main menu scene. On Start it grants a login bonus once per calendar day, tracks
 * consecutive and total login days along with their mission flags, and makes sure a cloud user
 * account exists, registering one with generated credentials when none is stored. The other
 * methods are UI handlers: they show or hide canvases already in the scene, or instantiate prefabs
 * loaded through ResourceCache. State for the next scene is passed through static
 * AllGameDifinition fields before the Loading scene is loaded. Persistent state, including a
 * paused ten-event run, lives in PlayerPrefs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using UnityEngine.UI;
using NCMB;
using UnityEngine.Audio;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// Background music clip, handed to the AudioPlay singleton when the scene starts.
    /// </summary>
    public AudioClip clip;

    /// <summary>
    /// Asked to refresh its experience text when the Mypage canvas closes, so gains made there are
    /// shown.
    /// </summary>
    public StaminaManager stamina;

    /// <summary>
    /// Must expose the float parameters BgmVolume and SeVolume, which _soundStart sets in decibels.
    /// </summary>
    public AudioMixer mixer;

    /// <summary>
    /// Difficulty selector. Start restores it from PlayerPrefs and _startDecathlon saves it back.
    /// </summary>
    public Dropdown dropDown;

    public Canvas InitialCanvas;

    public Text ErrorText;

    public Canvas DecathlonResumeCanvas;

    public Canvas GachaSelectCanvas;

    public Canvas CollectionCanvas;

    public Canvas LoginBonusCanvas;

    public Image GachaTicketImage;

    public Text GachaTicketCountText;

    public GameObject gacheContentsList;

    public Canvas MypageCanvas;

    /// <summary>
    /// Counter for DebugRanking, starting at 1. Each pass submits one entry and increments it, so
    /// at most 100 entries are sent.
    /// </summary>
    int debugEntryNumber = 1;
    
    void Start()
    {
        SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);

        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.AutoRotation;

        // Resets the run totals so that points from an earlier run never carry into a new one.
        dropDown.value = PlayerPrefs.GetInt(Constants.storyDifficulty, 0);
        AllGameDifinition.totalPoint = 0;
        AllGameDifinition.gameItemType = 0;

        var date = DateTime.Now.Date;
        var continuousLoginCount = PlayerPrefs.GetInt("ContinuousLoginCount", 0);
        // Holds the date string of the last day a bonus was granted. It is null on first launch,
        // so the comparison below grants the bonus then.
        var loginBonusToday = PlayerPrefs.GetString("LoginBonusToday", null);
        Debug.Log("loginBonusToday : " + loginBonusToday);
        var gachaFreeTicketCount = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);

        // The bonus is keyed to the local calendar date, not to 24 hours since the last launch. A
        // launch at 23:59 and another at 00:01 therefore both get the bonus.
        if (loginBonusToday != date.ToString()) {
            // Places the bonus canvas at the centre of a 1920x1080 layout with a centre pivot and
            // unit scale before showing it.
            LoginBonusCanvas.GetComponent<RectTransform>().position = new Vector2(960, 540);
            LoginBonusCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
            LoginBonusCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            LoginBonusCanvas.GetComponent<RectTransform>().transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            LoginBonusCanvas.gameObject.SetActive(true);
            var totalExp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
            // Daily reward: 500 added to the remaining experience and 5 free lottery tickets. The
            // ticket total is also used below to decide whether the ticket icon blinks.
            PlayerPrefs.SetInt(Constants.totalExpRemain, totalExp + 500);

            gachaFreeTicketCount += 5;
            PlayerPrefs.SetInt(Constants.gachaFreeTicketCount, gachaFreeTicketCount);

            var previousLoginDate = PlayerPrefs.GetString("PreviousLoginDate", string.Empty);
            Debug.Log("previousLoginDate : " + previousLoginDate);
            var oneDay = new TimeSpan(1, 0, 0, 0);
            // Consecutive days grow only when the stored previous date plus exactly one day equals
            // today. Example: stored yesterday gives 3 to 4; stored two days ago resets the count
            // to 1; no stored date also gives 1.
            if (previousLoginDate != string.Empty && DateTime.Parse(previousLoginDate) + oneDay == date) {
                continuousLoginCount += 1;
            } else {
                continuousLoginCount = 1;
            }

            var loginCount = PlayerPrefs.GetInt("LoginCount", 0);
            loginCount++;
            PlayerPrefs.SetInt("LoginCount", loginCount);

            // Only one range matches per login, and each flag is written once, on the first login
            // that reaches its range. Example: login count 10 sets the ten-day flag, and count 100
            // sets the hundred-day flag.
            if (loginCount >= 10 && loginCount < 100) {
                if (PlayerPrefs.GetInt(Constants.missionLoginTenDays, 0) != 1) {
                    PlayerPrefs.SetInt(Constants.missionLoginTenDays, 1);
                }
            } else if (loginCount >= 100 && loginCount < 365) {
                if (PlayerPrefs.GetInt(Constants.missionLoginHundredDays, 0) != 1) {
                    PlayerPrefs.SetInt(Constants.missionLoginHundredDays, 1);
                }
            } else if (loginCount >= 365) {
                if (PlayerPrefs.GetInt(Constants.missionLoginOneYear, 0) != 1) {
                    PlayerPrefs.SetInt(Constants.missionLoginOneYear, 1);
                }
            }
            PlayerPrefs.SetInt("ContinuousLoginCount", continuousLoginCount);
            // Both keys get today's date: LoginBonusToday blocks a second bonus today, and
            // PreviousLoginDate is tomorrow's reference for the streak check.
            PlayerPrefs.SetString("LoginBonusToday", date.ToString());
            PlayerPrefs.SetString("PreviousLoginDate", date.ToString());
        }

        _setFreeTicketImage(gachaFreeTicketCount);

        var userName = PlayerPrefs.GetString(Constants.userNameKey, null);
        Debug.Log("name : " + userName);

        var userPassword = PlayerPrefs.GetString(Constants.userPasswordKey, null);

        // The password is generated once as a GUID and reused afterwards, including by _retryOnce.
        if (userPassword == null || userPassword == string.Empty) {
            userPassword = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(Constants.userPasswordKey, userPassword);
        }

        // No stored user name means no registered account yet. The blocking initial canvas stays
        // visible until sign-up succeeds.
        if (userName == null || userName == string.Empty) {
            InitialCanvas.gameObject.SetActive(true);

            userName = Guid.NewGuid().ToString();
            Debug.Log("new name : " + userName);
            // Random.Range with integer bounds excludes the maximum, so display names run from
            // Player1 to Player10000.
            var userDisplayName = "Player" + UnityEngine.Random.Range(1, 10001);
            PlayerPrefs.SetString(Constants.userDisplayNameKey, userDisplayName);
            PlayerPrefs.SetString(Constants.userNameKey, userName);

            NCMBUser usr = new NCMBUser();
            usr.UserName = userName;
            usr.Password = userPassword;
            usr.Add("userDisplayName", userDisplayName);
            // Sign-up completes asynchronously. Error code E409001 gets one more attempt under a
            // fresh name; any other error wipes the stored credentials and returns to the title.
            usr.SignUpAsync((NCMBException e) =>
            {
                if (e != null)
                {
                    Debug.Log("UserAuth signUp error : " + e);
                    if(e.ErrorCode == "E409001") {
                        _retryOnce();
                    } else {
                        _goTitle();
                    }
                }
                else
                {
                    _successUserRegister();
                }
            });
        }
    }

    /// <summary>
    /// Second and last sign-up attempt. A new GUID is saved and used as the user name, and any
    /// failure here goes straight to _goTitle.
    /// </summary>
    private void _retryOnce() {
        var name = Guid.NewGuid().ToString();
        PlayerPrefs.SetString(Constants.userNameKey, name);

        var userPassword = PlayerPrefs.GetString(Constants.userPasswordKey, null);

        if (userPassword == null || userPassword == string.Empty) {
            userPassword = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(Constants.userPasswordKey, userPassword);
        }

        NCMBUser usr = new NCMBUser();
        usr.UserName = name;
        usr.Password = userPassword;
        usr.SignUpAsync((NCMBException e) =>
        {
            if (e != null)
            {
                _goTitle();
            }
            else
            {
                _successUserRegister();
            }
        });
    }

    /// <summary>
    /// Deletes all three credential keys, so the next Start treats the player as new and registers
    /// again. The error text shows for 1.5 seconds before the Title scene loads.
    /// </summary>
    private void _goTitle() {
        PlayerPrefs.DeleteKey(Constants.userDisplayNameKey);
        PlayerPrefs.DeleteKey(Constants.userNameKey);
        PlayerPrefs.DeleteKey(Constants.userPasswordKey);
        ErrorText.gameObject.SetActive(true);
        StartCoroutine(GoMenu());
    }

    IEnumerator GoMenu ()
    {
        yield return new WaitForSeconds (1.5f);
        SceneManager.LoadScene("Title");
    }

    private void _successUserRegister() {
        InitialCanvas.gameObject.SetActive(false);
    }

    private void _setFreeTicketImage(int totalFreeTicketCount) {
        Debug.Log("gachaFreeTicketCount : " + totalFreeTicketCount);
        if (totalFreeTicketCount > 0) {
            // Fades the ticket icon's alpha to 0 over one second and back, looping forever (-1
            // loops with Yoyo), so it blinks while any free ticket is held.
            GachaTicketImage.DOFade(0.0f, 1.0f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        } else {
            GachaTicketImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Every five seconds it submits a generated ranking entry for "Player2000" plus the counter,
    /// then stops after the counter passes 100. Example: entry 1 sends curling 1001, trampoline 5.01,
    /// totalFive 501 and totalThree 301.
    /// </summary>
    private IEnumerator DebugRanking () {
        while(true) {
            yield return new WaitForSeconds (5.0f);

            // データストア（ランキング用）
            if (debugEntryNumber > 100) {
                break;
            }
            Dictionary<string, float> data = new Dictionary<string, float>();
            float i = (float)debugEntryNumber;
            data["curlingScore"] = 1000.0f + i;
            data["trampolineScore"] = 5.0f + (i / 100);
            data["totalFiveScore"] = 500.0f + i;
            data["totalThreeScore"] = 300.0f + i;
            debugEntryNumber++;

            SingletonMonoBehaviour<RankingManager>.Instance.setRankingList("Player2000" + i, data, 100f);
        }
    }

    private void _soundStart() {

        var bgmVolume = PlayerPrefs.GetFloat(Constants.soundVolumeBgm, 0.0f);
        var seVolume = PlayerPrefs.GetFloat(Constants.soundVolumeSe, 0.0f);
		// Maps a stored 0 to 1 volume onto -80 to +10 dB. Example: 0.5 gives -35 dB, and a missing
		// key gives 0, which means -80 dB.
		mixer.SetFloat("BgmVolume", Mathf.Lerp(-80f, 10f, bgmVolume));
		mixer.SetFloat("SeVolume", Mathf.Lerp(-80f, 10f, seVolume));
		GetComponent<AudioSource>().Play ();
    }

    public void GoDecathlon() {
        // A flag of 1 means a paused run is saved, so the player first chooses between resuming
        // and starting over.
        if (PlayerPrefs.GetInt(Constants.decathlonFlag, 0) == 1) {
            DecathlonResumeCanvas.gameObject.SetActive(true);
        } else {
            _startDecathlon();
        }
    }

    public void ResumeCancel() {
        DecathlonResumeCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies the saved run (play list, counts, points and both dictionaries) into the static
    /// AllGameDifinition fields. It then deletes the flag and the stored objects so the same save
    /// cannot be resumed twice, and loads the Loading scene.
    /// </summary>
    public void ResumeDecathlon() {

        // playListをPlayerPrefsから復元
        var itemList = PlayerPrefsUtils.GetObject<ItemList>(Constants.decathlonPlaylistKey);

        AllGameDifinition.isDecathlon = true;
        AllGameDifinition.playList = itemList.itemList;
        AllGameDifinition.playListCount = PlayerPrefs.GetInt(Constants.decathlonPlayListCount, 0);
        AllGameDifinition.playListCurrentNum = PlayerPrefs.GetInt(Constants.decathlonCurrentNum, 0);
        AllGameDifinition.totalPoint = PlayerPrefs.GetInt(Constants.decathlonTotalPoint, 0);
        AllGameDifinition.difficulty = PlayerPrefs.GetInt(Constants.storyDifficulty, 0);

        // dictionaryをPlayerPrefsから復元
        AllGameDifinition.DecathlonDictionary = PlayerPrefsDictionaryUtils.GetDictionary<int, string>(Constants.decathlonDictionary, null);
        AllGameDifinition.DecathlonScoreDictionary = PlayerPrefsDictionaryUtils.GetDictionary<string, int>(Constants.decathlonScoreDictionary, null);

        PlayerPrefs.DeleteKey(Constants.decathlonFlag);
        PlayerPrefs.DeleteKey(Constants.decathlonCurrentNum);

        PlayerPrefsUtils.RemoveObject<ItemList>(Constants.decathlonPlaylistKey);
        PlayerPrefsUtils.RemoveObject<ItemList>(Constants.decathlonDictionary);
        PlayerPrefsUtils.RemoveObject<ItemList>(Constants.decathlonScoreDictionary);

        SceneManager.LoadScene("Loading");
    }

    public void NewPlayDecathlon() {
        // Clears the resume flag and saved play list before starting, so the resume dialog no
        // longer appears for the discarded run.
        PlayerPrefs.DeleteKey(Constants.decathlonFlag);
        PlayerPrefs.DeleteKey(Constants.decathlonCurrentNum);

        PlayerPrefsUtils.RemoveObject<ItemList>(Constants.decathlonPlaylistKey);
        DecathlonResumeCanvas.gameObject.SetActive(false);
        _startDecathlon();
    }

    private void _startDecathlon() {
        Debug.Log(dropDown.value);
        AllGameDifinition.difficulty = dropDown.value;
        // Saving immediately keeps the chosen difficulty even if the app quits before PlayerPrefs
        // would otherwise be written. Start reads it back into the dropdown.
        PlayerPrefs.SetInt(Constants.storyDifficulty, dropDown.value);
        PlayerPrefs.Save();

        var prefab = ResourceCache.Load("Menu/DecathlonSelectCanvas");
        Instantiate(prefab, Vector2.zero, Quaternion.identity);
    }

    public void DisplayRanking () {
        var prefab = ResourceCache.Load("Ranking/RankingCanvas");
        Instantiate(prefab, Vector3.zero, Quaternion.identity);
    }

    public void OpenOptionDialot () {
        GameObject prefab = null;
        // Only LandscapeLeft gets the DialogCanvas prefab; every other reported orientation,
        // including LandscapeRight, gets the DialogCanvasTate variant.
        if(Screen.orientation == ScreenOrientation.LandscapeLeft) {
            prefab = ResourceCache.Load("Menu/DialogCanvas");
        }else {
            prefab = ResourceCache.Load("Menu/DialogCanvasTate");
        }
        
        Instantiate(prefab, Vector3.zero, Quaternion.identity);
    }

    public void OpenStatusCanvas () {
        var prefab = ResourceCache.Load("Status/StatusCanvas");
        // The status prefab must have a direct child named LevelUpGameObject with a
        // StatusUpController. Otherwise Find returns null and the next line throws.
        var statusCanvas = Instantiate(prefab, Vector3.zero, Quaternion.identity);


        // レベルアップ情報をセット
        statusCanvas.transform.Find("LevelUpGameObject").GetComponent<StatusUpController>().SetLevelInfo();
    }

    /// <summary>
    /// Only activates the Mypage canvas.
    /// </summary>
    public void ShowAd() {
        MypageCanvas.gameObject.SetActive(true);
    }

    public void CloseMypageCanvas () {
        stamina.RefreshExpText();
        MypageCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// Logs the outcome of an ad: finished or skipped as normal messages, and failed as an error.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void OpenDecathlonMenuCanvas () {
        var prefab = ResourceCache.Load("Menu/DecathlonMenuCanvas");
        Instantiate(prefab, Vector3.zero, Quaternion.identity);
    }

    public void OpenSingleMenuCanvas () {
        var prefab = ResourceCache.Load("Menu/SingleMenuCanvas");
        Instantiate(prefab, Vector3.zero, Quaternion.identity);
    }

    public void PlayGacha() {
        GachaSelectCanvas.gameObject.SetActive(true);
        // Shows the current free ticket count read straight from PlayerPrefs, so tickets granted
        // at Start are included.
        GachaTicketCountText.text = "x  " + PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);
    }

    public void CloseGachaSelectCanvas() {
        GachaSelectCanvas.gameObject.SetActive(false);
    }

    

    /// <summary>
    /// The lottery type goes through a single play-list entry (52 here, 53 for the soccer
    /// variants), and isTenCountGacha chooses a single or ten-pull draw. All four handlers then
    /// load the Loading scene.
    /// </summary>
    public void NormalGacha() {
        AllGameDifinition.playList = new int[1];
        AllGameDifinition.playList[0] = 52;
        AllGameDifinition.isTenCountGacha = false;
        SceneManager.LoadScene("Loading");
    }

    public void NormalTenGacha() {
        AllGameDifinition.playList = new int[1];
        AllGameDifinition.playList[0] = 52;
        AllGameDifinition.isTenCountGacha = true;
        SceneManager.LoadScene("Loading");
    }

    public void SoccerGacha () {
        AllGameDifinition.playList = new int[1];
        AllGameDifinition.playList[0] = 53;
        AllGameDifinition.isTenCountGacha = false;
        SceneManager.LoadScene("Loading");
    }

    public void SoccerTenGacha () {
        AllGameDifinition.playList = new int[1];
        AllGameDifinition.playList[0] = 53;
        AllGameDifinition.isTenCountGacha = true;
        SceneManager.LoadScene("Loading");
    }

    public void OpenCollectionCanvas() {
        
        Sprite[] imageSprites = SingletonMonoBehaviour<GachaItemManager>.Instance.normalImageList;
        var itemList = PlayerPrefsUtils.GetObject<ItemList>("gachaNormalItemListKey");
        // Missing or shorter saved counts are replaced by an all-zero array sized to the sprite
        // list, so every slot has an index and shows as not owned.
        if (itemList == null || itemList.itemList.Length < imageSprites.Length) {
            itemList = new ItemList();
            itemList.itemList = new int[imageSprites.Length];
        }
        int i = 0;
        // Children are matched to sprites and counts by position, so the list must not have more
        // children than there are sprites.
        foreach (Transform child in gacheContentsList.transform) 
        {
            child.gameObject.GetComponent<Image>().sprite = imageSprites[i];
            child.gameObject.transform.Find("Text").GetComponent<Text>().text = "x  " + itemList.itemList[i];
            if (itemList.itemList[i] < 1) {
                // Items with a count below 1 are tinted black at alpha 100/255 (about 0.39) so
                // they read as not yet collected.
                child.gameObject.GetComponent<Image>().color = new Color(0f, 0f, 0f, 100f/255f);
            }
            i++;
        }

        CollectionCanvas.gameObject.SetActive(true);
    }

    public void CloseCollectionCanvas() {
        CollectionCanvas.gameObject.SetActive(false);
    }

}
