/*
 * Drives a first-run flow of dialogs: registering a player name through the UserAuth singleton,
 * choosing a run setting, and laying out the on-screen control buttons. Start picks the mode from
 * the isFirstName and isButtonPosition flags. SaveTextForTitle sends the name and starts a
 * coroutine that polls the request status once a second and unlocks the next button on success.
 * SaveRunSettings and GoNextButtonPositionCanvas each destroy the current dialog's parent and
 * spawn the next prefab from Resources. In button mode, screenType tracks which of three canvases
 * is shown, and SaveButtonPosition writes every button's position and size to PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FirstDialog : MonoBehaviour
{
    public bool isFirstName;
    public bool isButtonPosition;
    public InputField inputField;
    public Canvas LoadingCanvas;
    public Canvas ErrorCanvas;
    public UnityEngine.UI.Button nextButton;
    public Text titleText;
    public Text errorText;

    public Text runSettingText;
    /// <summary>
    /// Holds the dropdown index from OnValueChanged; it stays 0 if the dropdown is never changed,
    /// so SaveRunSettings then stores 0.
    /// </summary>
    private int runSettingType;

    private string inputPlayerName;
    private string playerName;
    /// <summary>
    /// Reset to false before each request; the polling loop runs until one of the handled statuses
    /// sets it true.
    /// </summary>
    private bool isChangeName;

    public bool isTitle;
    public Button saveButton;
    public Button rightButton;
    public Button leftButton;
    public Button RunButton;
    public Button JumpButton;
    public GameObject TimingObj;
    public GameObject rightLeftObj;
    public Canvas ButtonPositionCanvas;
    public Canvas runJumpButtonCanvas;
    public Canvas timingButtonCanvas;
    public Canvas rightAndLeftButtonCanvas;
    /// <summary>
    /// Page index for the button layout screens: 1 is run/jump, 2 is timing, 3 is right/left. It
    /// stays 0 until _setButtonPosition sets it.
    /// </summary>
    private int screenType;
    private bool isRunJumpSet;
    private bool isTimingSet;
    private bool isRigtLeftSet;

    private void Start()
    {
        if (isFirstName)
        {
            // The stored name read here is what the coroutine later receives as its old name.
            playerName = PlayerPrefs.GetString(Constants.userNameKey, string.Empty);
            inputField.text = string.Empty;
            titleText.text = "Please register your name.";
        }
        else if (isButtonPosition)
        {
            _setButtonPosition();
        }
    }

    public void SaveTextForTitle()
    {
        inputPlayerName = inputField.text;

        // Empty input does nothing: no loading canvas and no request.
        if (inputPlayerName == null || inputPlayerName == string.Empty)
        {
            return;
        }

        // Must be cleared before the coroutine starts, or a true value left by an earlier attempt
        // would skip the polling loop entirely.
        isChangeName = false;
        LoadingCanvas.gameObject.SetActive(true);

        var password = PlayerPrefs.GetString(Constants.userPasswordKey, null);
        inputField.text = inputPlayerName;
        // The coroutine is started before the request call; its first status check comes only
        // after one second.
        StartCoroutine(WaitChangeNameForTitle(playerName, inputPlayerName));

        SingletonMonoBehaviour<UserAuth>.Instance.changeNameForTitle(inputPlayerName, password);
    }


    // コールバックを待つフラグを監視するコルーチン
    private IEnumerator WaitChangeNameForTitle(string oldName, string playerName)
    {
        // Polls once per second: status 1 ends the loop through the flag, 2 and 3 show an error
        // and break, and any other value keeps waiting with the loading canvas shown.
        while (!isChangeName)
        {
            yield return new WaitForSeconds(1);

            int status = SingletonMonoBehaviour<UserAuth>.Instance.getChangePwStatus();
            Debug.Log(status);
            if (status == 1)
            {
                // The name is saved locally only after status 1; this parameter holds the newly
                // entered name, not the field of the same name.
                PlayerPrefs.SetString(Constants.userNameKey, playerName);
                PlayerPrefs.Save();
                titleText.text = "Let's proceed to the next step.";
                LoadingCanvas.gameObject.SetActive(false);
                nextButton.interactable = true;
                isChangeName = true;
            }
            else if (status == 2)
            {
                LoadingCanvas.gameObject.SetActive(false);
                ErrorCanvas.gameObject.SetActive(true);
                errorText.text = "Duplicate Error.";
                isChangeName = true;
                break;
            }
            else if (status == 3)
            {
                LoadingCanvas.gameObject.SetActive(false);
                ErrorCanvas.gameObject.SetActive(true);
                errorText.text = "Server Error.";
                isChangeName = true;
                break;
            }
        }
    }

    public void GoNextButtonPositionCanvas()
    {
        // Unity's Destroy takes effect at the end of the frame, so this object still exists for
        // the Resources.Load and Instantiate calls below.
        Destroy(transform.parent.gameObject);
        var playPatternGameObject = (GameObject)Resources.Load("Menu/PlayPatternDialogForTitle");

        // The new dialog is placed at the origin with this object's rotation.
        Instantiate(playPatternGameObject, Vector3.zero, transform.rotation);
    }

    public void SaveButtonPosition()
    {
        PlayerPrefs.SetFloat(Constants.runButtonPosX, RunButton.transform.localPosition.x);
        PlayerPrefs.SetFloat(Constants.runButtonPosY, RunButton.transform.localPosition.y);
        PlayerPrefs.SetFloat(Constants.jumpButtonPosX, JumpButton.transform.localPosition.x);
        PlayerPrefs.SetFloat(Constants.jumpButtonPosY, JumpButton.transform.localPosition.y);
        PlayerPrefs.SetFloat(Constants.timingButtonPosX, TimingObj.transform.localPosition.x);
        PlayerPrefs.SetFloat(Constants.timingButtonPosY, TimingObj.transform.localPosition.y);
        PlayerPrefs.SetFloat(Constants.rightLeftButtonPosX, rightLeftObj.transform.localPosition.x);
        PlayerPrefs.SetFloat(Constants.rightLeftButtonPosY, rightLeftObj.transform.localPosition.y);
        // For the jump button GetButtonScale returns the RectTransform sizeDelta, so these scale
        // keys hold sizes such as 300 by 300, not scale factors.
        PlayerPrefs.SetFloat(Constants.runButtonScaleX, RunButton.GetComponent<RunButtonPosition>().GetButtonScale().x);
        PlayerPrefs.SetFloat(Constants.runButtonScaleY, RunButton.GetComponent<RunButtonPosition>().GetButtonScale().y);
        PlayerPrefs.SetFloat(Constants.jumpButtonScaleX, JumpButton.GetComponent<JumpButtonPosition>().GetButtonScale().x);
        PlayerPrefs.SetFloat(Constants.jumpButtonScaleY, JumpButton.GetComponent<JumpButtonPosition>().GetButtonScale().y);
        PlayerPrefs.SetFloat(Constants.rightLeftButtonScale, rightLeftObj.GetComponent<RightAndLeftButtonPosition>().GetButtonScale());
        PlayerPrefs.SetInt(Constants.rightLeftButtonReverse, rightLeftObj.GetComponent<RightAndLeftButtonPosition>().GetReverseFlag());

        // Marks that the layout has been saved at least once; this flag is only ever set to 1.
        if (PlayerPrefs.GetInt(Constants.missionButtonPosChange, 0) != 1)
        {
            PlayerPrefs.SetInt(Constants.missionButtonPosChange, 1);
        }

        if (isTitle)
        {
            // 50 is the Loading scene's case for the Title scene, so saving from the title flow
            // goes through Loading to Title.
            AllGameDifinition.playList = new int[] { 50 };
            UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        }
        else
        {
            // Outside the title flow the canvas is only hidden; CloseCanvas is the path that
            // destroys it.
            ButtonPositionCanvas.gameObject.SetActive(false);
        }
    }


    public void CloseCanvas()
    {
        Destroy(ButtonPositionCanvas.gameObject);
    }

    public void OnValueChanged(Dropdown dropDown)
    {
        // Only values 0 and 1 change the text; any other index leaves it as is but is still stored
        // below.
        switch (dropDown.value)
        {
            case 0:
                runSettingText.text = "Tap the button with good timing to accelerate";
                break;
            case 1:
                runSettingText.text = "Tap the button continuously to accelerate.";
                break;
        }

        runSettingType = dropDown.value;
    }


    public void SaveRunSettings()
    {
        PlayerPrefs.SetInt(Constants.runSettingType, runSettingType);
        PlayerPrefs.Save();

        // Saves first, then replaces this dialog with the button layout prefab the same way
        // GoNextButtonPositionCanvas does.
        Destroy(transform.parent.gameObject);
        var buttonPositionGameObject = (GameObject)Resources.Load("Menu/ButtonPositionCanvasForTitle");

        Instantiate(buttonPositionGameObject, Vector3.zero, transform.rotation);
    }


    private void _setButtonPosition()
    {
        // A stored 0, or no key at all, opens page 1 with save and left disabled; any other value
        // leaves every control as set in the scene and screenType at 0.
        var jumpButtonX = PlayerPrefs.GetFloat("JumpButtonX", 0);
        if (jumpButtonX == 0)
        {
            screenType = 1;
            saveButton.interactable = false;
            leftButton.interactable = false;
            runJumpButtonCanvas.gameObject.SetActive(true);
            timingButtonCanvas.gameObject.SetActive(false);
            rightAndLeftButtonCanvas.gameObject.SetActive(false);
        }
    }

    public void GoToRightCanvas()
    {
        // Moves one page forward: 1 to 2 enables both arrows, 2 to 3 disables right and enables
        // save; page 3 is the end and does nothing.
        switch (screenType)
        {
            case 1:
                screenType = 2;
                rightButton.interactable = true;
                leftButton.interactable = true;
                runJumpButtonCanvas.gameObject.SetActive(false);
                timingButtonCanvas.gameObject.SetActive(true);
                break;

            case 2:
                screenType = 3;
                rightButton.interactable = false;
                timingButtonCanvas.gameObject.SetActive(false);
                rightAndLeftButtonCanvas.gameObject.SetActive(true);
                saveButton.interactable = true;
                break;

            case 3:
                break;
        }
    }

    public void GoToLeftCanvas()
    {
        // Mirrors GoToRightCanvas: page 1 is the start, 2 to 1 disables left, 3 to 2 re-enables
        // right, and saveButton stays enabled once page 3 has been reached.
        switch (screenType)
        {
            case 1:
                break;

            case 2:
                screenType = 1;
                leftButton.interactable = false;
                runJumpButtonCanvas.gameObject.SetActive(true);
                timingButtonCanvas.gameObject.SetActive(false);
                break;

            case 3:
                screenType = 2;
                rightButton.interactable = true;
                leftButton.interactable = true;
                timingButtonCanvas.gameObject.SetActive(true);
                rightAndLeftButtonCanvas.gameObject.SetActive(false);
                break;
        }
    }
}
