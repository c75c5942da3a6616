/*
 * Runs the result screen after a stage: it fills the pass, result and point texts from static game
 * data, slides each title/value pair in turn with DOTween, then hands control back to
 * StageController. Start launches a coroutine that waits one second, and each tween's OnComplete
 * starts the next step, so the steps run strictly in sequence. In decathlon mode an extra step
 * shows a per-event score canvas chosen by play list size, may grant experience and advance saved
 * clear-count missions, then hides it before the hand-back.
 * StageController.FinishStageCompleteCanvas is reached after about 4.5 seconds normally, or 10.1
 * seconds in decathlon mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StageCompleteController : MonoBehaviour
{
    /// <summary>
    /// When set, titles slide to local x -400 and values to 300 instead of -200 and 200.
    /// </summary>
    public bool isTateDisplay;

    public Image heroImage;

    public Canvas MainCanvas;

    /// <summary>
    /// Each title/value pair moves along local x only; its y and starting x come from the scene
    /// layout.
    /// </summary>
    public Text passTitleText;
    public Text passText;
    public Text resultTitleText;
    public Text resultText;
    public Text pointTitleText;
    public Text pointText;
    public Text totalPointTitleText;
    public Text totalPointText;    


    //三種目かぶりの場合他の二種目の情報(成績がオレンジの表示ネーム)
    public Canvas decathlonThreeCanvas;
    /// <summary>
    /// Slot n gets the key and score of the nth entry the score dictionary enumerates; these
    /// three-slot texts are used when playListCount is 3.
    /// </summary>
    public Text firstCompTextFromdecathlonThreeCanvas;
    public Text firstScoreTextFromdecathlonThreeCanvas;
    public Text secondCompTextFromdecathlonThreeCanvas;
    public Text secondScoreTextFromdecathlonThreeCanvas;
    public Text thirdCompTextFromdecathlonThreeCanvas;
    public Text thirdScoreTextFromdecathlonThreeCanvas;
    public Text totalPointTextFromdecathlonThreeCanvas;

    //五種目かぶりの場合他の四種目の情報(成績がオレンジの表示ネーム)
    public Canvas decathlonFiveCanvas;
    /// <summary>
    /// Five-slot texts, used when playListCount is 5 and filled the same way.
    /// </summary>
    public Text firstCompTextFromdecathlonFiveCanvas;
    public Text firstScoreTextFromdecathlonFiveCanvas;
    public Text secondCompTextFromdecathlonFiveCanvas;
    public Text secondScoreTextFromdecathlonFiveCanvas;
    public Text thirdCompTextFromdecathlonFiveCanvas;
    public Text thirdScoreTextFromdecathlonFiveCanvas;
    public Text fourthCompTextFromdecathlonFiveCanvas;
    public Text fourthScoreTextFromdecathlonFiveCanvas;
    public Text fifthCompTextFromdecathlonFiveCanvas;
    public Text fifthScoreTextFromdecathlonFiveCanvas;
    public Text totalPointTextFromdecathlonFiveCanvas;

    //十二種目かぶりの場合他の十一種目の情報(成績がオレンジの表示ネーム)
    public Canvas decathlonAllCanvas;
    /// <summary>
    /// Twelve-slot texts, used when playListCount is 12.
    /// </summary>
    public Text firstCompTextFromdecathlonAllCanvas;
    public Text firstScoreTextFromdecathlonAllCanvas;
    public Text secondCompTextFromdecathlonAllCanvas;
    public Text secondScoreTextFromdecathlonAllCanvas;
    public Text thirdCompTextFromdecathlonAllCanvas;
    public Text thirdScoreTextFromdecathlonAllCanvas;
    public Text fourthCompTextFromdecathlonAllCanvas;
    public Text fourthScoreTextFromdecathlonAllCanvas;
    public Text fifthCompTextFromdecathlonAllCanvas;
    public Text fifthScoreTextFromdecathlonAllCanvas;
    public Text sixthCompTextFromdecathlonAllCanvas;
    public Text sixthScoreTextFromdecathlonAllCanvas;
    public Text seventhCompTextFromdecathlonAllCanvas;
    public Text seventhScoreTextFromdecathlonAllCanvas;
    public Text eighthCompTextFromdecathlonAllCanvas;
    public Text eighthScoreTextFromdecathlonAllCanvas;
    public Text ninethCompTextFromdecathlonAllCanvas;
    public Text ninethScoreTextFromdecathlonAllCanvas;
    public Text tenCompTextFromdecathlonAllCanvas;
    public Text tenScoreTextFromdecathlonAllCanvas;
    public Text elevenCompTextFromdecathlonAllCanvas;
    public Text elevenScoreTextFromdecathlonAllCanvas;
    public Text twelveCompTextFromdecathlonAllCanvas;
    public Text twelveScoreTextFromdecathlonAllCanvas;
    public Text totalPointTextFromdecathlonAllCanvas;

    /// <summary>
    /// Found by the GameController tag in Start and used only at the end of the flow to hand
    /// control back.
    /// </summary>
    StageController stageController;

    /// <summary>
    /// Target local x for titles (left) and values (right), assigned in Start before any tween
    /// reads them.
    /// </summary>
    float leftMovePos;
    float rightMovePos;

    // Start is called before the first frame update
    void Start()
    {

        // Texts are filled before anything moves, so each pair slides in already showing its
        // value.
        _setPointText();
        // The coroutine runs only up to its first yield here, so the move positions and
        // stageController assigned below are in place when _movePassText runs one second later.
        StartCoroutine(RemoveImage());

        // If no object has the GameController tag, the null result makes GetComponent throw, and
        // the rest of Start does not run, so both move positions stay at zero.
        stageController = GameObject.FindGameObjectWithTag("GameController").GetComponent<StageController>();

        leftMovePos = -200;
        rightMovePos = 200;
        if (isTateDisplay)
        {
            leftMovePos = -400;
            rightMovePos = 300;
        }
        Debug.Log(stageController);
    }
        

    void _setPointText()
    {
        // totalPoint gets a " P" suffix, so 1200 shows as "1200 P".
        passText.text = AllGameDifinition.passString;
        resultText.text = AllGameDifinition.resultString;
        pointText.text = AllGameDifinition.pointString;
        totalPointText.text = AllGameDifinition.totalPoint + " P";
    }
    public void SetStageController(StageController obj)
    {
    }

    IEnumerator  RemoveImage()
    {
        yield return new WaitForSeconds(1);
        _movePassText();
    }

    void _movePassText()
    {
        // Both tweens take one second; only the value tween's OnComplete continues the chain, so
        // the next pair starts when this one lands.
        passTitleText.GetComponent<RectTransform>().DOLocalMoveX(leftMovePos, 1);
        passText.GetComponent<RectTransform>().DOLocalMoveX(rightMovePos, 1)
            .OnComplete(() => {
                _moveResultText();
            }
         );
    }

    void _moveResultText()
    {
        resultTitleText.GetComponent<RectTransform>().DOLocalMoveX(leftMovePos, 1);
        resultText.GetComponent<RectTransform>().DOLocalMoveX(rightMovePos, 1)
            .OnComplete(() => {
                _movePointText();
            }
         );
    }

    void _movePointText()
    {
        // Both branches run the same final slide and differ only in what follows: decathlon waits
        // three seconds before the score canvas, otherwise the hand-back follows after half a
        // second.
        if (AllGameDifinition.isDecathlon)
        {
            Debug.Log("stage complete decathlon");
            pointTitleText.GetComponent<RectTransform>().DOLocalMoveX(leftMovePos, 1);
            pointText.GetComponent<RectTransform>().DOLocalMoveX(rightMovePos, 1)
            .OnComplete(() => {
                Debug.Log("_movePointText on complete");
                StartCoroutine(GetDecathlonScore(3f));
            }
         );
        }
        else
        {
            pointTitleText.GetComponent<RectTransform>().DOLocalMoveX(leftMovePos, 1);
            pointText.GetComponent<RectTransform>().DOLocalMoveX(rightMovePos, 1)
            .OnComplete(() => {
                StartCoroutine(FinishStageCompleteCanvas(0.5f));
            }
         );
        }
    }

    /// <summary>
    /// Last step on both paths; calls back into StageController after the given delay.
    /// </summary>
    IEnumerator FinishStageCompleteCanvas(float time)
    {
        yield return new WaitForSeconds(time);

        stageController.FinishStageCompleteCanvas();
    }
      
    /// <summary>
    /// Called with 3 from _movePointText, so the default of 5 is not used there. After the wait the
    /// main canvas is hidden and the canvas matching playListCount (3, 5 or 12) is filled and
    /// shown; any other count only logs, and no score canvas appears during the next three seconds.
    /// </summary>
    IEnumerator GetDecathlonScore(float time = 5)
    {
        Debug.Log("GetDecathlonScore : " + AllGameDifinition.playListCount);
        yield return new WaitForSeconds(time);
        
        MainCanvas.gameObject.SetActive(false);
        
        if (AllGameDifinition.playListCount == 3)
        {
            Debug.Log("stage complete decathlon 3");
            _setThreeDecathlonCanvas();
        }
        else if (AllGameDifinition.playListCount == 5)
        {
            Debug.Log("stage complete decathlon 5");
            _setFiveDecathlonCanvas();
        }
        else if (AllGameDifinition.playListCount == 12)
        {
            Debug.Log("stage complete decathlon 12");
            _setAllDecathlonCanvas();
        }
        else
        {
            Debug.Log("stage complete decathlon ? : " + AllGameDifinition.playListCount);
        }

        // Started for every count, unmatched ones included, so the flow still reaches
        // FinishStageCompleteCanvas.
        StartCoroutine(CloseDecathlonCanvas());
    }

    IEnumerator CloseDecathlonCanvas()
    {
        yield return new WaitForSeconds(3);
        // All three canvases are hidden whichever one was shown, so no record of the count is
        // needed here.
        decathlonThreeCanvas.gameObject.SetActive(false);
        decathlonFiveCanvas.gameObject.SetActive(false);
        decathlonAllCanvas.gameObject.SetActive(false);
        
        // MainCanvas is not re-enabled here; the hand-back follows 0.1 seconds later.
        StartCoroutine(FinishStageCompleteCanvas(0.1f));
    }

    void _setThreeDecathlonCanvas()
    {
        // j counts entries from 1 to pick the slot; entries past the third fall through the switch
        // and are ignored, and with fewer than three entries the remaining slots keep their scene
        // text.
        int j = 1;
        int allPoint = 0;
        foreach (KeyValuePair<string, int> kvp in AllGameDifinition.DecathlonScoreDictionary)
        {
            switch (j)
            {                
                // The first entry is summed and shown as it is, with no -1 check.
                case 1:
                    allPoint += kvp.Value;
                    firstCompTextFromdecathlonThreeCanvas.text = kvp.Key;
                    firstScoreTextFromdecathlonThreeCanvas.text = kvp.Value + " P";
                    break;
                case 2:
                    secondCompTextFromdecathlonThreeCanvas.text = kvp.Key;
                    // A score of -1 shows "-" and is left out of the sum; for example, scores 120,
                    // -1, 80 fill the slots with "120 P", "-", "80 P" and give allPoint 200.
                    if (kvp.Value == -1)
                    {
                        secondScoreTextFromdecathlonThreeCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        secondScoreTextFromdecathlonThreeCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 3:
                    thirdCompTextFromdecathlonThreeCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        thirdScoreTextFromdecathlonThreeCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        thirdScoreTextFromdecathlonThreeCanvas.text = kvp.Value + " P";
                    }
                    break;                
            }
            j++;            
        }

        // Experience, the bonus text and the clear count apply only when the first play list entry
        // is 0; with allPoint 200 this grants 500 experience. Any other first entry shows only the
        // plain total.
        if (AllGameDifinition.playList[0] == 0)
        {
            totalPointTextFromdecathlonThreeCanvas.text = allPoint + " P          +  BONUS   300P";
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(allPoint + 300);
            _renewCompeteStatus();
        }
        else
        {
            totalPointTextFromdecathlonThreeCanvas.text = allPoint + " P";
        }

        // Repeats the hide done in GetDecathlonScore, so it changes nothing when called from
        // there.
        MainCanvas.gameObject.SetActive(false);
        decathlonThreeCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same scheme as the three-slot version, with five slots and a 500 bonus; a sixth entry onward
    /// is ignored.
    /// </summary>
    void _setFiveDecathlonCanvas()
    {
        int j = 1;
        int allPoint = 0;
        foreach (KeyValuePair<string, int> kvp in AllGameDifinition.DecathlonScoreDictionary)
        {
            switch (j)
            {
                case 1:
                    allPoint += kvp.Value;
                    firstCompTextFromdecathlonFiveCanvas.text = kvp.Key;
                    firstScoreTextFromdecathlonFiveCanvas.text = kvp.Value + " P";
                    break;
                case 2:
                    secondCompTextFromdecathlonFiveCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        secondScoreTextFromdecathlonFiveCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        secondScoreTextFromdecathlonFiveCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 3:
                    thirdCompTextFromdecathlonFiveCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        thirdScoreTextFromdecathlonFiveCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        thirdScoreTextFromdecathlonFiveCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 4:
                    fourthCompTextFromdecathlonFiveCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        fourthScoreTextFromdecathlonFiveCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        fourthScoreTextFromdecathlonFiveCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 5:
                    fifthCompTextFromdecathlonFiveCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        fifthScoreTextFromdecathlonFiveCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        fifthScoreTextFromdecathlonFiveCanvas.text = kvp.Value + " P";
                    }
                    break;
            }
            j++;
        }

        // With a first play list entry of 0, allPoint 350 grants 850 experience.
        if (AllGameDifinition.playList[0] == 0)
        {
            totalPointTextFromdecathlonFiveCanvas.text = allPoint + " P          +  BONUS   500P";
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(allPoint + 500);
            _renewCompeteStatus();
        }
        else
        {
            totalPointTextFromdecathlonFiveCanvas.text = allPoint + " P";
        }

        MainCanvas.gameObject.SetActive(false);
        decathlonFiveCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same scheme again, with twelve slots and a 2000 bonus.
    /// </summary>
    void _setAllDecathlonCanvas()
    {
        int j = 1;
        int allPoint = 0;
        foreach (KeyValuePair<string, int> kvp in AllGameDifinition.DecathlonScoreDictionary)
        {
            switch (j)
            {
                case 1:
                    allPoint += kvp.Value;
                    firstCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    firstScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    break;
                case 2:
                    secondCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        secondScoreTextFromdecathlonAllCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        secondScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 3:
                    thirdCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        thirdScoreTextFromdecathlonAllCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        thirdScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 4:
                    fourthCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        fourthScoreTextFromdecathlonAllCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        fourthScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 5:
                    fifthCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        fifthScoreTextFromdecathlonAllCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        fifthScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 6:
                    sixthCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        sixthScoreTextFromdecathlonAllCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        sixthScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 7:
                    seventhCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        seventhScoreTextFromdecathlonAllCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        seventhScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 8:
                    eighthCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        eighthScoreTextFromdecathlonAllCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        eighthScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 9:
                    ninethCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        ninethScoreTextFromdecathlonAllCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        ninethScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 10:
                    tenCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        tenScoreTextFromdecathlonAllCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        tenScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 11:
                    elevenCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        elevenScoreTextFromdecathlonAllCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        elevenScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    }
                    break;
                case 12:
                    twelveCompTextFromdecathlonAllCanvas.text = kvp.Key;
                    if (kvp.Value == -1)
                    {
                        twelveScoreTextFromdecathlonAllCanvas.text = "-";
                    }
                    else
                    {
                        allPoint += kvp.Value;
                        twelveScoreTextFromdecathlonAllCanvas.text = kvp.Value + " P";
                    }
                    break;
            }
            j++;
        }

        // With a first play list entry of 0, allPoint 1500 grants 3500 experience; any other first
        // entry gives neither experience nor a clear count.
        if (AllGameDifinition.playList[0] == 0)
        {
            totalPointTextFromdecathlonAllCanvas.text = allPoint + " P          +  BONUS   2000P";
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(allPoint + 2000);
            _renewCompeteStatus();
        }
        else
        {
            totalPointTextFromdecathlonAllCanvas.text = allPoint + " P";
        }

        MainCanvas.gameObject.SetActive(false);
        decathlonAllCanvas.gameObject.SetActive(true);
        
    }

    /// <summary>
    /// Adds one to the saved decathlon clear count and raises the mission flag for the band the new
    /// count falls in: 10 to 29, 30 to 49, 50 to 99, or 100 and up; counts below 10 set nothing.
    /// Because the count rises by one per call, each threshold sets its flag when first reached;
    /// going from 29 to 30, for example, sets the thirty flag.
    /// </summary>
    void _renewCompeteStatus()
    {
        int count = PlayerPrefs.GetInt("DecathlonPlayClearCount", 0);
        count++;
        PlayerPrefs.SetInt("DecathlonPlayClearCount", count);
        if(count >= 10 && count < 30)
        {
            // Writes only when the flag is not already 1; nothing here sets a flag back, so later
            // clears in the same band leave it unchanged.
            if (PlayerPrefs.GetInt(Constants.missionDecathlonPlayTen, 0) != 1)
            {
                PlayerPrefs.SetInt(Constants.missionDecathlonPlayTen, 1);
            }
        }
        else if (count >= 30 && count < 50)
        {
            if (PlayerPrefs.GetInt(Constants.missionDecathlonThirty, 0) != 1)
            {
                PlayerPrefs.SetInt(Constants.missionDecathlonThirty, 1);
            }
        }
        else if (count >= 50 && count < 100)
        {
            if (PlayerPrefs.GetInt(Constants.missionDecathlonFifty, 0) != 1)
            {
                PlayerPrefs.SetInt(Constants.missionDecathlonFifty, 1);
            }
        }
        else if (count >= 100)
        {
            // Every count of 100 or more lands here, so this last band has no upper bound.
            if (PlayerPrefs.GetInt(Constants.missionDecathlonHundred, 0) != 1)
            {
                PlayerPrefs.SetInt(Constants.missionDecathlonHundred, 1);
            }
        }

    }
}
