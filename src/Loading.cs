/*
 * Loads the scene chosen by the first entry of the shared playList while showing progress. Start
 * fills in a default entry when the list is empty, and LoadScene maps that entry to a scene name,
 * a ranking key and a screen orientation before loading asynchronously. Activation is held back
 * until loading reaches 0.9, then released. _screenRightAndLeft locks the screen to the two
 * landscape orientations, using the shared screenType to pick which side a portrait screen turns
 * to.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public AudioPlay audioManager;
    public Text loadingText;
    public Text descriptionText;
    public Slider loadingSlider;
    private string loadingstr;
    /// <summary>
    /// Set by every branch of the switch in LoadScene, default included, so it is assigned before
    /// the loop reads it.
    /// </summary>
    private AsyncOperation async;

    void Start()
    {
        Debug.Log("screen : " + Screen.orientation);
        if (AllGameDifinition.playList == null || AllGameDifinition.playList.Length == 0)
        {
            // 51 is the select-menu case, so an empty or missing list loads Menu.
            AllGameDifinition.playList = new int[] { 51 };
        }
        AllGameDifinition.gameItemType = 0;

        // The coroutine runs synchronously up to its first yield, which comes before any use of
        // loadingstr, so setting the text afterwards is still in time.
        StartCoroutine("LoadScene");
        loadingstr = "Now loading";
    }

    // 次のシーンの呼び出し
    private IEnumerator LoadScene()
    {
        // Cases 1 to 12 set the ranking key; 10, 12 and 53 force portrait directly while the rest
        // go landscape. C# matches case labels regardless of their order, so the default branch
        // only takes values no case lists, and loads Menu.
        switch (AllGameDifinition.playList[0])
        {
            // ランニング
            case 1:
                _screenRightAndLeft();
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyRunning;
                async = SceneManager.LoadSceneAsync("Ground");
                break;

            // 走り幅跳び
            case 2:
                _screenRightAndLeft();
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyLongJump;
                async = SceneManager.LoadSceneAsync("LongJump");
                break;

            // アーチェリー
            case 3:
                _screenRightAndLeft();
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyArchery;
                async = SceneManager.LoadSceneAsync("Archery2");
                break;

            // ジャベリック・スロー
            case 4:
                _screenRightAndLeft();
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyJavelin;
                async = SceneManager.LoadSceneAsync("Javelin");
                break;

            // カーリング
            case 5:
                _screenRightAndLeft();
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyCurling;
                async = SceneManager.LoadSceneAsync("Curling");
                break;

            // 三段跳び
            case 6:
                _screenRightAndLeft();
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyTrippleJump;
                async = SceneManager.LoadSceneAsync("TrippleJump");
                break;

            // ハンマー投げ
            case 7:
                _screenRightAndLeft();
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyHammer;
                async = SceneManager.LoadSceneAsync("Hammer");
                break;

            // ハードル走り
            case 8:
                _screenRightAndLeft();
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyHurdle;
                async = SceneManager.LoadSceneAsync("Hurdle");
                break;

            // 棒高跳び
            case 9:
                _screenRightAndLeft();
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyPoleVault;
                // Pole vault is the only game that resets isPoleVaultDescription before loading.
                AllGameDifinition.isPoleVaultDescription = false;
                async = SceneManager.LoadSceneAsync("PoleVault");
                break;

            // カヌー
            case 10:
                Screen.orientation = ScreenOrientation.Portrait;
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyCanoe;
                async = SceneManager.LoadSceneAsync("Canoe");
                break;

            // 射撃
            case 11:
                _screenRightAndLeft();
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyShooting;
                async = SceneManager.LoadSceneAsync("Shooting");
                break;

            // トランポリン
            case 12:
                Screen.orientation = ScreenOrientation.Portrait;
                AllGameDifinition.rankingKeyName = Constants.rankingScoreKeyTrampoline;
                async = SceneManager.LoadSceneAsync("Trampoline");
                break;

            default:
                _screenRightAndLeft();
                async = SceneManager.LoadSceneAsync("Menu");
                break;

            // タイトル
            case 50:
                _screenRightAndLeft();
                async = SceneManager.LoadSceneAsync("Title");
                break;

            // セレクトメニュー
            case 51:
                // screenType 0 means not yet decided: LandscapeLeft gives 1, LandscapeRight gives
                // 2, anything else 1. Once nonzero it is kept across later loads.
                if (AllGameDifinition.screenType == 0)
                {
                    Debug.Log("menu screen type = 0 : " + Screen.orientation);
                    Debug.Log("screen type = 0 : " + Input.deviceOrientation);
                    switch (Screen.orientation)
                    {
                        case ScreenOrientation.LandscapeLeft:
                            AllGameDifinition.screenType = 1;
                            Debug.Log("screen type = 1");
                            break;
                        case ScreenOrientation.LandscapeRight:
                            AllGameDifinition.screenType = 2;
                            Debug.Log("screen type = 3");
                            break;
                        default:
                            Debug.Log("screen type = ? " + Input.deviceOrientation);
                            AllGameDifinition.screenType = 1;
                            break;
                    }
                }
                _screenRightAndLeft();
                async = SceneManager.LoadSceneAsync("Menu");
                break;

            // ガチャ
            case 52:
                _screenRightAndLeft();
                async = SceneManager.LoadSceneAsync("Gacha");
                break;

            // サッカー
            case 53:
                Screen.orientation = ScreenOrientation.Portrait;
                async = SceneManager.LoadSceneAsync("Soccer");
                break;

        }

        // With activation off, Unity's load progress stops at 0.9 until activation is allowed,
        // which is why the loop ends at 0.9.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            // Each second the slider shows the progress and one more dot is added, "Now loading."
            // then "Now loading..". If progress has already reached 0.9 at the first check, the
            // loop body never runs.
            yield return new WaitForSeconds(1);
            loadingSlider.value = async.progress;
            loadingstr += ".";
            loadingText.text = loadingstr;
        }

        // Waits one frame before letting the scene activate.
        yield return new WaitForSeconds(0);
        async.allowSceneActivation = true;
    }

    private void _screenRightAndLeft()
    {
        Debug.Log("screen right left0 : " + Screen.orientation);
        Debug.Log("screen right left1 : " + Input.deviceOrientation);
        Debug.Log("screen right left2 : " + AllGameDifinition.screenType);

        //横画面設定
        if ((Screen.orientation == ScreenOrientation.Portrait) || (Screen.orientation == ScreenOrientation.PortraitUpsideDown))
        {
            // Only a portrait screen is turned: screenType 2 picks LandscapeRight, anything else
            // LandscapeLeft. A landscape screen keeps its side.
            if (AllGameDifinition.screenType == 2)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            }
            else
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
        }
        // Only the landscape sides stay allowed, and AutoRotation then lets the device switch
        // between those two.
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    private void _screenTopAndBottom()
    {
        //縦画面設定
        Screen.autorotateToLandscapeLeft = false;
        // Counterpart of _screenRightAndLeft that allows only the two portrait sides under
        // AutoRotation.
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }
}
