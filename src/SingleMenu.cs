/*
 * Drives the single-event menu. Picking an event spends one stamina, saves the chosen difficulty
 * and loads the Loading scene with a one-entry play list. When stamina runs out, a no-stamina
 * panel offers a rewarded video, which restores five stamina only if watched to the end, or the
 * item canvas. Start restores the difficulty dropdown and locks event buttons whose saved status
 * is not 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class SingleMenu : MonoBehaviour {
    public Canvas SingleMenuCanvas;
    public Image NoStaminaBackImage;
    public Text NoStaminaText;
    public Button NoStaminaCloseButton;
    public Button NoStaminaRecoverButton;
    public Button itemButton;
    public Button[] buttonList;
    public Dropdown dropDown;

    private GameObject gameController;
    private GameObject itemCanvas;
    // Use this for initialization
	void Awake () {
        // The item canvas is created once per menu and stays hidden until OpenItemCanvas shows it.
        GameObject itemCanvasPrefab = ResourceCache.Load("Common/ItemCanvas");
        itemCanvas = Instantiate(itemCanvasPrefab, Vector2.zero, Quaternion.identity);
        itemCanvas.SetActive(false);
    }

    public void OpenItemCanvas() {
        itemCanvas.SetActive(true);
        // Hides the no-stamina panel so it does not sit over the item canvas.
        _setNoStaminaGui(false);
    }

    void Start () {
        gameController = GameObject.FindGameObjectWithTag("GameController");
        dropDown.value = PlayerPrefs.GetInt(Constants.trainingDifficulty, 0);
        _setLockKey();
    }

    public void SinglePlayStart(int stage) {
        // Stamina is spent before anything else; on failure the menu stays open and only the panel
        // appears.
        if(!_spendStamina()) {
            _setNoStaminaGui(true);
            return;
        }
        _setSinglePlayInfo();
        AllGameDifinition.difficulty = dropDown.value;
        // A single-stage play list, with both the count and the current index starting at 1, and
        // decathlon mode off.
        AllGameDifinition.playList = new int[] {stage};
        AllGameDifinition.playListCount = 1;
        AllGameDifinition.playListCurrentNum = 1;
        AllGameDifinition.isDecathlon = false;
        SceneManager.LoadScene("Loading");
    }

    public void ShowRewardedAd() {
        // If no video is ready, the panel is simply closed and no stamina is given.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            _setNoStaminaGui(false);
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            _setNoStaminaGui(false);
        }
    }

    private void _setNoStaminaGui(bool flag) {
        NoStaminaBackImage.gameObject.SetActive(flag);
        NoStaminaText.gameObject.SetActive(flag);
        NoStaminaCloseButton.gameObject.SetActive(flag);
        NoStaminaRecoverButton.gameObject.SetActive(flag);
        itemButton.gameObject.SetActive(flag);
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Only a completed view restores stamina; skipped or failed views give nothing.
                gameController.GetComponent<StaminaManager>().recoverStamina(5);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void CloseNoStaminaCanvas() {
        _setNoStaminaGui(false);
    }
    
    // [(前提問題)bool型の配列に保存しようとすると配列にデータが入らない。]
    private void _setLockKey() {
        string preferenceKey;
        int status;
        foreach(Button button in buttonList) {
            preferenceKey = button.name + "RockStatus";
            status = PlayerPrefs.GetInt(preferenceKey, 1);
            if(status == 1) {
                // Each button is expected to have a child named RockImage, which is shown as the
                // lock overlay.
                button.transform.Find("RockImage").gameObject.SetActive(false);
                button.interactable = true;
            } else {
                button.transform.Find("RockImage").gameObject.SetActive(true);
                button.interactable = false;
            }
        }
    }

    private bool _spendStamina() {
        return gameController.GetComponent<StaminaManager>().spendStamina(1);
    }

    private void _setSinglePlayInfo() {
        AllGameDifinition.singlePlayDifficulty = dropDown.value;
        // Saving the difficulty here is what Start reads back the next time the menu opens.
        PlayerPrefs.SetInt(Constants.trainingDifficulty, dropDown.value);
    }


    public void BackToMenu() {
        Destroy(SingleMenuCanvas.gameObject);
    }
}
