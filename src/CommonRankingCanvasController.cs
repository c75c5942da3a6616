/*
 * Runs the buttons of the ranking canvas and decides where the player goes next. Start picks the
 * visible buttons from the decathlon state in AllGameDifinition.playList. A first entry of 0 or -1
 * gets its own button set, and any other value means the player can go on to the next event. Each
 * exit either enables the decathlon ranking or loads the Loading scene, usually after replacing
 * playList with the single entry 51. SaveDecathlonData first writes the decathlon progress to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class CommonRankingCanvasController : MonoBehaviour
{
    /// <summary>
    /// 次のステージに進む
    /// </summary>
    public Button NextStageButon;
    /// <summary>
    /// ランキングを閉じる
    /// </summary>
    public Button CloseButton;
    /// <summary>
    /// データを保存する
    /// </summary>
    public Button SaveButton;
    /// <summary>
    /// 保存時に表示するキャンバス
    /// </summary>
    public Canvas SaveCanvas;
    /// <summary>
    /// ランキング名表示用テキスト
    /// </summary>
    public Text rankingText;
    /// <summary>
    /// ランキングタイプ
    /// </summary>
    private int rankingType;

    // Start is called before the first frame update
    void Start()
    {
        // Both buttons start hidden. Outside decathlon mode the close button is never touched
        // here, so it keeps the state set in the scene.
        NextStageButon.gameObject.SetActive(false);
        SaveButton.gameObject.SetActive(false);

        foreach (int play in AllGameDifinition.playList)
        {
            Debug.Log("playlist : " + play);
        }

        Debug.Log("playlist count : " + AllGameDifinition.playListCount);
        Debug.Log("playlist CurrentNum : " + AllGameDifinition.playListCurrentNum);

        if (AllGameDifinition.isDecathlon)
        {
            // A first entry of 0 requests a review and shows only Next; in GoNextStage, Next then
            // opens the decathlon ranking instead of loading a scene.
            if (AllGameDifinition.playList[0] == 0)
            {
                SingletonMonoBehaviour<ReviewManager>.Instance.RequestReview();
                NextStageButon.gameObject.SetActive(true);
                SaveButton.gameObject.SetActive(false);
                CloseButton.gameObject.SetActive(false);
            }
            else if (AllGameDifinition.playList[0] == -1)
            {
                // For -1 only Close is turned on; Next and Save stay hidden from the lines above.
                CloseButton.gameObject.SetActive(true);
            }
            else
            {
                // Any other first entry lets the player either continue or save.
                NextStageButon.gameObject.SetActive(true);
                SaveButton.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// ボタンの状態をセットする
    /// </summary>
    /// <param name="type">1=有効 2=無効</param>
    public void SetButton(int type)
    {
        // Any type other than 1 or 2 leaves the buttons unchanged; Close stays usable in both
        // cases.
        if (type == 1)
        {
            NextStageButon.interactable = true;
            CloseButton.interactable = true;
            SaveButton.interactable = true;
        }
        else if (type == 2)
        {
            NextStageButon.interactable = false;
            CloseButton.interactable = true;
            SaveButton.interactable = false;
        }
    }

    /// <summary>
    /// ランキングタイプをセットする
    /// </summary>
    /// <param name="type">ランキングタイプ</param>
    public void SetRankingType(int type) {
        rankingType = type;
        // These are the same type codes GetRankingData uses: 1 to 12 for single events and 30, 50
        // and 100 for decathlon totals. An unknown code leaves the label as it was.
        switch (rankingType)
        {
            case 1:
                rankingText.text = "100 m";
                break;
            case 2:
                rankingText.text = "Long Jump";
                break;
            case 3:
                rankingText.text = "Archery";
                break;
            case 4:
                rankingText.text = "Javelin";
                break;
            case 5:
                rankingText.text = "Curling";
                break;
            case 6:
                rankingText.text = "Tripple Jump";
                break;
            case 7:
                rankingText.text = "Hammer";
                break;
            case 8:
                rankingText.text = "Hurdle";
                break;
            case 9:
                rankingText.text = "PoleVault";
                break;
            case 10:
                rankingText.text = "Canoe";
                break;
            case 11:
                rankingText.text = "Shooting";
                break;
            case 12:
                rankingText.text = "Trampoline";
                break;
            case 30:
                rankingText.text = "Decathlon 3";
                break;
            case 50:
                rankingText.text = "Decathlon 5";
                break;
            case 100:
                rankingText.text = "Decathlon ALL";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Leaves only Close visible.
    /// </summary>
    public void SetDecathlonEndButtonSet()
    {
        NextStageButon.gameObject.SetActive(false);
        CloseButton.gameObject.SetActive(true);
        SaveButton.gameObject.SetActive(false);
    }

    public void GoNextStage() {
        // In decathlon with a first entry of 0, Next asks the StageController to enable the
        // decathlon ranking.
        if (AllGameDifinition.isDecathlon && AllGameDifinition.playList[0] == 0)
        {
            GameObject.FindGameObjectWithTag("GameController").GetComponent<StageController>().DecathlonRankingEnable();
        }
        
        // A scene loads only when playList is non-empty and its first entry isn't 0. The length
        // check comes first, so this condition never indexes an empty list.
        if (AllGameDifinition.playList.Length != 0 && AllGameDifinition.playList[0] != 0) {
            SceneManager.LoadScene("Loading");
        }
    }

    public void CloseRankingCanvas()
    {
        // Closing leaves at once outside decathlon, or when the first entry is 0 or -1. In any
        // other decathlon state it opens the save canvas instead.
        if (!AllGameDifinition.isDecathlon 
            || AllGameDifinition.playList[0] == 0 
            || AllGameDifinition.playList[0] == -1)
        {
            if (AllGameDifinition.playList[0] == -1)
            {
                // With int bounds, Random.Range leaves out the upper bound, so it returns 1 or 2.
                // An ad is therefore offered about half the time, and only when one is ready.
                if (Random.Range(1, 3) == 1 && Advertisement.IsReady())
                {
                    Advertisement.Show();
                }
            }

            AllGameDifinition.playList = new int[1];
            AllGameDifinition.playList[0] = 51;
            SceneManager.LoadScene("Loading");
        }
        else
        {
            SaveCanvas.gameObject.SetActive(true);
        }
    }

    public void OpenSaveCanvas()
    {
        SaveCanvas.gameObject.SetActive(true);
    }

    public void SaveDecathlonData() {
        // The flag marks that saved progress exists; the current index, list count and total are
        // stored as ints beside it.
        PlayerPrefs.SetInt(Constants.decathlonFlag, 1);
        PlayerPrefs.SetInt(Constants.decathlonCurrentNum, AllGameDifinition.playListCurrentNum);
        PlayerPrefs.SetInt(Constants.decathlonPlayListCount, AllGameDifinition.playListCount);
        PlayerPrefs.SetInt(Constants.decathlonTotalPoint, AllGameDifinition.totalPoint);

        // The int array is wrapped in ItemList so PlayerPrefsUtils can store it as one object;
        // each dictionary is stored under its own key.
        ItemList savedPlayList = new ItemList();
        savedPlayList.itemList = AllGameDifinition.playList;
        PlayerPrefsUtils.SetObject(Constants.decathlonPlaylistKey, savedPlayList);
        PlayerPrefsDictionaryUtils.SetDictionary(Constants.decathlonDictionary, AllGameDifinition.DecathlonDictionary);
        PlayerPrefsDictionaryUtils.SetDictionary(Constants.decathlonScoreDictionary,AllGameDifinition.DecathlonScoreDictionary);

        // The progress is written before playList is replaced by a new array, so the stored list
        // is the in-progress one.
        AllGameDifinition.playList = new int[1];
        AllGameDifinition.playList[0] = 51;
        SceneManager.LoadScene("Loading");
    }

    public void EndDecathlon()
    {
        // Leaves without saving: only the in-memory list is reset, and any progress already in
        // PlayerPrefs stays as it is.
        AllGameDifinition.playList = new int[1];
        AllGameDifinition.playList[0] = 51;
        SceneManager.LoadScene("Loading");
    }
}
