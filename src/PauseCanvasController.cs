using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pause menu with a help screen. Opening the pause menu shows its canvas and freezes game time by
/// setting Time.timeScale to 0. Closing it notifies the GameController object, hides the canvas and
/// sets the time scale back to 1.
/// </summary>
public class PauseCanvasController : MonoBehaviour {

    //ポーズボタンを押したときに表示されるcanvas
    public Canvas PauseCanvas;

    //ヘルプボタンをおした時に表示されるcanvas
    public Canvas HelpCanvas;

    //ヘルプボタンを押した時に関係ないcanvasを非表示にするときに使う
    public Canvas[] RemoveCanvasList;

    //ゲームコントローラー
    private GameObject gameController;

    //ヘルプボタンを押した時の処理
    //ポーズ画面を閉じて、ヘルプ画面を開く
    public void OpenHelpCanvas()
    {
        //コンポーネントのcanvasを非表示にする
        if (RemoveCanvasList.Length > 0)
        {
            foreach (Canvas removeCanvas in RemoveCanvasList)
            {
                removeCanvas.gameObject.SetActive(false);
            }
        }
        //ポーズcanvasを非表示にして
        PauseCanvas.gameObject.SetActive(false);

        //ヘルプ画面を開く
        HelpCanvas.gameObject.SetActive(true);

        
    }//public void OpenHelpCavas()

    //閉じるButtonを押した時
    public void ClosePauseCanvas()
    {
        //ゲームコントローラーへこのcanvasが閉じられたことを通知する
        try
        {
            // Any exception raised while finding or notifying the controller is logged. The canvas
            // still closes and time resumes.
            gameController = GameObject.FindGameObjectWithTag("GameController");
            if (gameController != null)
            {
                gameController.SendMessage("SendClosePauseCanvas");
            }
        }catch (System.Exception e){
            Debug.LogError("SendClosePauseCanvas ERROR : " + e);
        }
        PauseCanvas.gameObject.SetActive(false);

        //ゲーム時間を再開する
        Time.timeScale = 1;
    }

    //ポーズボタンを押された時
    //Canvasを表示して、ゲーム機能を停止する
    public void OpenPauseCanvas()
    {
        //Canvasを表示
        PauseCanvas.gameObject.SetActive(true);
        // A time scale of 0 stops scaled time, so FixedUpdate and timers based on WaitForSeconds
        // halt until ClosePauseCanvas restores 1.
        Time.timeScale = 0;
    }
}
