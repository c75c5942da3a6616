/*
 * Pushes the runner to the right with a force every physics step. The force size is totalRunValue,
 * which is runBaseValue plus a bonus, runPowerUpValue, set by the chosen input mode. Mode 0 is
 * timing: a tap while the slider sweeps 0 to 100 is scored by how close it lands to 50. Mode 1
 * counts button clicks, and CheckRenda turns them into a bonus once per second. Mode 2 shows right
 * and left tap images. Start loads the saved mode and base speed. RocketStart launches the runner
 * and starts the click check and the slider. SetRunningStatus and ResetRunning start and end a
 * run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerRun : MonoBehaviour
{
    public Slider powerSlider;
    public Slider StaminaSlider;
    public Text timingResultText;

    Rigidbody2D rgbd;
    Animator animator;

    //ランニング中かどうか
    private bool isRunning;

    //タイミングランニング中
    private bool isTimingRunning;

    //タイミングランニング動いている
    private bool timingSliderMoving;

    //クリック回数（ランニング中のクリック）
    private int runClickCount;
    //前回のランニングクリック回数
    private int runClickCountBefore;

    //ランニングのパワー
    private float runPower;

    //キャヌー用のタイミング計算の基準基準値
    private float canoeTimingBasePower;

    //スピード
    private float canoeSpeed;

    //ランニング値
    private float runPowerUpValue;
    private float runBaseValue;
    private float totalRunValue;

    //クリック数の差分
    private int clickCountDiff;

    //ランの種類
    private int runType;

    //使用中のアイテムの種類
    private int itemType;

    public Button runButton;
    public Button timingTapButton;
    public Slider timingSlider;
    public Image rightTapImage;
    public Image leftTapImage;

    //ランの設定Canvas
    public Canvas RunTypeCanvas;

    //ランの設定トグル
    public Toggle toggleRenda;
    public Toggle toggleTiming;
    public Toggle toggleRandL;

    private float zAngle = -110;

    //現在のスタミナ値
    private float staminaValue;

    //スタミナゲージの減る早さ
    private float staminaBarSpeed;

    //プレイヤーの進む速さ
    private float playerSpeed;

    //プレイヤーの位置
    private float posX;

    //ロケットで飛ばされている角度
    private float angle;

    //飛ばされている角度
    private float rotateAngle;

    //プレイヤーが飛ばされている時に
    private float velocityY;

    //飛ばされる時の最大角度
    private float maxRotateAngle;

    //plusPower
    private float rotatePower;

    //ハンマーベースのパワー
    private float hammerBasePower;

    //追い風
    private bool isOikaze;

    //スタミナが増えなくなる速さの最低ライン
    private float staminaGainMinSpeed;

    //スタミナを増やすベースの値
    private float staminaGainBaseValue;

    //ポーズ中
    private bool isPause;

    //デバッグ実行中かどうか
    private bool debugRunning;

    //スライダーが動いたフレーム数
    private int timingSliderFrameCount;

    // Use this for initialization
    void Start()
    {

        isRunning = false;
        isTimingRunning = false;
        //selectItem初期化
        itemType = 0;

        // Mode 0 (timing) is the default when nothing is saved.
        runType = PlayerPrefs.GetInt(Constants.runSettingType, 0);
        Debug.Log("run type ; " + runType);

        runBaseValue = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetRunBaseSpeed();
        Debug.Log("run base value : " + runBaseValue);
        // Starting from the base value means the runner is pushed at base force even before any
        // input.
        totalRunValue = runBaseValue;

        
        // The toggles are set to match the saved mode, and SelectRunToggle then shows only the
        // controls for that mode.
        if (runType == 0)
        {
            toggleTiming.isOn = true;
            toggleRenda.isOn = false;
            toggleRandL.isOn = false;
        }
        else if (runType == 1)
        {
            toggleTiming.isOn = false;
            toggleRenda.isOn = true;
            toggleRandL.isOn = false;
        }
        else if (runType == 2)
        {
            toggleTiming.isOn = false;
            toggleRenda.isOn = false;
            toggleRandL.isOn = true;
        }
        SelectRunToggle(runType);

        //クリックカウント初期化
        runClickCount = 0;
        //10でスタート
        clickCountDiff = 10;

        rgbd = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();

        //速さの設定値の初期化をする
        _setSpeed();
    }

    void FixedUpdate()
    {
        if (isPause)
        {
            return;
        }

        // Auto timing mode taps by itself when the slider reaches 49, inside the Excellent band of
        // 48 to 52. Clearing debugRunning first stops repeat taps until StartTimingSlider sets it
        // again.
        if (isTimingRunning && debugRunning)
        {
            if (timingSlider.value >= 49)
            {
                debugRunning = false;
                RunningTimingRun();
            }
        }

        //ランニング中で無い場合は何もしない
        if (!isRunning)
        {
            return;
        }

        //===前に進む力を加える==

        //追い風の時は、体に力を加える
        if (isOikaze)
        {
            // In FixedUpdate, Time.deltaTime returns the fixed step. With a 0.02 s step, the
            // tailwind adds 0.12 force per step.
            rgbd.AddForce(Vector2.right * Time.deltaTime * 6);
        }

        //タイプ１なら、徐々に速くしていく
        if (itemType == 1)
        {
            Debug.Log("item type 1");
            rgbd.AddForce(Vector2.right * Time.deltaTime * 10);
        }
        else if (itemType == 2)
        {
            Debug.Log("item type 2");
            rgbd.AddForce(Vector2.right * Time.deltaTime * 20);
        }

        //タイミングランでスライダーが動いていたら
        if (timingSliderMoving)
        {
            timingSliderFrameCount++;
            //タイミングスライダーを動かす
            timingSlider.value = timingSlider.value + Time.deltaTime * staminaBarSpeed;

            //100を超えた時に一周する
            if (timingSlider.value >= 100)
            {
                timingSlider.value = 0;
                totalRunValue = runBaseValue;
            }
        }

        //クリック数によって進む力を変える
        rgbd.AddForce(Vector2.right * totalRunValue);

        //スプライトのアニメーション速度を設定する
        animator.speed = rgbd.velocity.x / 8;
    }

    //追い風の設定
    public void SetOikaze(bool flag)
    {
        isOikaze = flag;
    }

    //ポーズの設定
    public void SetPauseFlag(bool flag)
    {
        isPause = flag;
    }

    //トグルの選択をした時の処理
    public void SelectRunToggle(int type)
    {
        // Shows the controls for the chosen mode and hides the others. Choosing timing also resets
        // the slider to 0 and clears the last result.
        runType = type;
        if (type == 0)
        {
            timingSlider.value = 0;
            timingSlider.gameObject.SetActive(true);
            timingTapButton.gameObject.SetActive(true);
            timingResultText.text = string.Empty;
            timingResultText.gameObject.SetActive(true);

            runButton.gameObject.SetActive(false);
            rightTapImage.gameObject.SetActive(false);
            leftTapImage.gameObject.SetActive(false);
        }
        else if (type == 1)
        {
            timingSlider.gameObject.SetActive(false);
            timingTapButton.gameObject.SetActive(false);
            timingResultText.text = string.Empty;
            timingResultText.gameObject.SetActive(false);

            runButton.gameObject.SetActive(true);
            rightTapImage.gameObject.SetActive(false);
            leftTapImage.gameObject.SetActive(false);
        }
        else if (type == 2)
        {
            timingSlider.gameObject.SetActive(false);
            timingTapButton.gameObject.SetActive(false);
            timingResultText.text = string.Empty;
            timingResultText.gameObject.SetActive(false);

            runButton.gameObject.SetActive(false);
            rightTapImage.gameObject.SetActive(true);
            leftTapImage.gameObject.SetActive(true);
        }
    }

    //Runボタンを閉じて、トグル状態を保持する
    public void RemoveToggle()
    {
        // Saves the first toggle that is on, checked in the order timing, renda, right and left.
        // If none is on, the saved mode is left as it was.
        if (toggleTiming.isOn)
        {
            PlayerPrefs.SetInt(Constants.runSettingType, 0);
        }
        else if (toggleRenda.isOn)
        {
            PlayerPrefs.SetInt(Constants.runSettingType, 1);
        }
        else if (toggleRandL.isOn)
        {
            PlayerPrefs.SetInt(Constants.runSettingType, 2);
        }
        RunTypeCanvas.gameObject.SetActive(false);
    }

    //ランの設定Canvasを開く
    public void OpenToggle()
    {
        RunTypeCanvas.gameObject.SetActive(true);
    }

    //トグルの設定をプレイヤープレファブスから設定する
    public void setRunType()
    {
        // Returns without change if any mode's control is already visible. Saved controls are only
        // restored after RemoveRunButton or SetFlying has hidden them. Unlike SelectRunToggle,
        // this shows controls and never hides any.
        if (timingSlider.gameObject.activeSelf || runButton.gameObject.activeSelf || rightTapImage.gameObject.activeSelf)
        {
            return;
        }

        runType = PlayerPrefs.GetInt(Constants.runSettingType, 0);
        if (runType == 0)
        {
            timingSlider.value = 0;
            timingSlider.gameObject.SetActive(true);
            timingTapButton.gameObject.SetActive(true);
            timingResultText.text = string.Empty;
            timingResultText.gameObject.SetActive(true);
        }
        else if (runType == 1)
        {
            runButton.gameObject.SetActive(true);
        }
        else if (runType == 2)
        {
            rightTapImage.gameObject.SetActive(true);
            leftTapImage.gameObject.SetActive(true);
        }
    }

    //Runボタンを非表示にする
    public void RemoveRunButton()
    {
        runButton.gameObject.SetActive(false);
        timingSlider.gameObject.SetActive(false);
        timingTapButton.gameObject.SetActive(false);
        timingResultText.gameObject.SetActive(false);
    }

    //ランニング状態を設定する
    public void SetRunningStatus(bool flag)
    {
        Debug.Log("set running status : " + flag);
        isRunning = flag;

        if (isRunning)
        {
            // The item chosen before the game takes effect only while running. Stopping clears it
            // and sets the animation back to normal speed.
            itemType = AllGameDifinition.gameItemType;
        }
        else
        {
            animator.speed = 1;
            itemType = 0;
        }
    }

    public void SetFlying()
    {
        _setDefaultUi();
    }

    //タイミングスライダーを止めて、設定する
    public void RunningTimingRun()
    {
        // Taps before running starts are ignored.
        if (!isRunning)
        {
            return;
        }
        // The value is captured before the slider stops. StartTimingSlider restarts it from 0
        // after 0.2 s.
        float sliderValue = timingSlider.value;
        timingSliderMoving = false;
        StartCoroutine(StartTimingSlider());

        //結果の判定に合わせて、結果のテキストとrunPowerUpValueを変える
        if (48 < sliderValue && 52 > sliderValue)
        {
            timingResultText.text = "Excellent";
        }
        else if (52 <= sliderValue && 60 > sliderValue || 40 < sliderValue && 48 >= sliderValue)
        {
            timingResultText.text = "Good";
        }
        else if (60 <= sliderValue && 80 > sliderValue || 20 < sliderValue && 40 >= sliderValue)
        {
            timingResultText.text = "Bad";
        }
        else
        {
            timingResultText.text = "Oh my god";
        }

        // Each timing tap adds 10 to runClickCount in total, since 1 is added here and 9 below.
        // The first tap marks timing running as started.
        runClickCount++;
        if (runClickCount == 1)
        {
            isTimingRunning = true;
            runPowerUpValue = 0.8f;
        }

        // CheckRenda reads the same counter in every mode. One timing tap within a second is 10
        // clicks there, which sets a bonus of 0.95 at its next check.
        runClickCount = runClickCount + 9;
        if (48 < sliderValue && 52 > sliderValue)
        {
            // The bonus falls by 1/30 for each unit away from 50. For example, 50 gives 0.62 and
            // 49 gives about 0.587.
            runPowerUpValue = 0.62f - System.Math.Abs((50 - sliderValue) / 30);
            totalRunValue = runBaseValue + runPowerUpValue;
        }
        else
        {
            // Outside Excellent the bonus is 0.6 minus the same distance term. For example, 56
            // gives 0.4 and 40 gives about 0.267. Any value 18 or more units from 50 is clamped to
            // 0.
            runPowerUpValue = 0.6f - System.Math.Abs((50 - sliderValue) / 30);
            //0以下になったら0に設定する
            if (runPowerUpValue < 0)
            {
                runPowerUpValue = 0;
            }
            totalRunValue = runBaseValue + runPowerUpValue;
        }
    }


    //ランニング中のクリック設定（rendaの時）
    public void RunningClick()
    {
        if (!isRunning)
        {
            return;
        }
        // Clicks are only counted here. CheckRenda turns them into force at its next one-second
        // check.
        runClickCount++;
    }

    //ロケット発射
    public void RocketStart(float speed)
    {
        Debug.Log("rocket start" + runType);
        // A single AddForce call gives the launch push in this step only.
        rgbd.AddForce(Vector2.right * speed);
        // The click check starts in every mode. It stops as soon as isRunning is false, so running
        // must already be set when RocketStart is called.
        StartCoroutine(CheckRenda());
        timingSliderMoving = true;

        //自動タイミングランニングが設定されている場合
        if (AllGameDifinition.isDebugTimingRunning)
        {
            isTimingRunning = true;
            debugRunning = true;
        }
    }



    ///後ろで1秒ずつクリック数をチェックして、クリック数に応じてパワーを加える
    private IEnumerator CheckRenda()
    {
        while (isRunning)
        {
            // The bonus comes from the clicks made since the last check. For example, 7 clicks
            // give 0.68, 10 give 0.95 and 13 or more give 1.3. A difference of 0 or less leaves
            // the previous bonus in place.
            clickCountDiff = runClickCount - runClickCountBefore;
            if (clickCountDiff > 0 && clickCountDiff <= 4)
            {
                runPowerUpValue = 0.3f;
            }
            else if (clickCountDiff > 4 && clickCountDiff <= 6)
            {
                runPowerUpValue = 0.4f;
            }
            else if (clickCountDiff > 6 && clickCountDiff <= 8)
            {
                runPowerUpValue = 0.68f;
            }
            else if (clickCountDiff > 8 && clickCountDiff <= 9)
            {
                runPowerUpValue = 0.85f;
            }
            else if (clickCountDiff > 9 && clickCountDiff <= 10)
            {
                runPowerUpValue = 0.95f;
            }
            else if (clickCountDiff > 10 && clickCountDiff <= 11)
            {
                runPowerUpValue = 0.99f;
            }
            else if (clickCountDiff > 11 && clickCountDiff <= 12)
            {
                runPowerUpValue = 1.1f;
            }
            else if (clickCountDiff > 12)
            {
                runPowerUpValue = 1.3f;
            }

            totalRunValue = runBaseValue + runPowerUpValue;

            runClickCountBefore = runClickCount;
            // WaitForSeconds uses scaled time, so the check pauses while the time scale is 0.
            yield return new WaitForSeconds(1);
        }
    }

    //タイミングゲームのスライダーを再始動させる
    private IEnumerator StartTimingSlider()
    {
        yield return new WaitForSeconds(0.2f);
        timingSlider.value = 0;
        // Re-arming the auto tap here means each automatic tap starts from a fresh sweep at 0.
        timingSliderMoving = true;

        //シミュレーションのために、デバック用run開始フラグをオンにする
        //デバックフラグがオンに中途半端なslider.value状態から始まって、runの取れない回数を減らすため
        if (AllGameDifinition.isDebugTimingRunning)
        {
            debugRunning = true;
        }
    }

    //ランニングの状態をリセットする
    public void ResetRunning(bool sliderReset = true)
    {
        isRunning = false;
        isTimingRunning = false;
        runPowerUpValue = 0;
        totalRunValue = runBaseValue;

        //スライダーのリセット（ゴール後、ポーズ普通モードからコインゲットやリトライをする時に、リセットしない）
        if (sliderReset)
        {
            timingSlider.value = 0;
            timingResultText.text = string.Empty;
        }


        // Matches the starting value set in Start.
        clickCountDiff = 10;

        //クリックカウントを0にする
        runClickCount = 0;
        // Both counters are cleared together, so the next click check measures from zero.
        runClickCountBefore = 0;
    }

    //初期状態のUIの設定
    private void _setDefaultUi()
    {
        runButton.gameObject.SetActive(false);
        timingSlider.gameObject.SetActive(false);
        timingTapButton.gameObject.SetActive(false);
        timingResultText.gameObject.SetActive(false);

        //タップ画像が設定されている場合のみ非表示にする
        if (rightTapImage)
        {
            rightTapImage.gameObject.SetActive(false);
            leftTapImage.gameObject.SetActive(false);
        }
    }

    //速さの設定値の初期化をする
    private void _setSpeed()
    {
        // The slider's sweep speed is read from Constants.staminaBarSpeed. ResetStaminaBarSpeed
        // sets the same value again.
        staminaBarSpeed = Constants.staminaBarSpeed;
    }

    //他のゲームに移動し、再度スタートに移動する場合は、staminaBarの速さを戻すために使用する
    public void ResetStaminaBarSpeed()
    {
        //スタミナが減る速さの調整
        staminaBarSpeed = Constants.staminaBarSpeed;
    }
}
