/*
 * Plays a scripted pole-vault tutorial. It drives a demo player through the real game controller
 * while a pointer object copies the button taps. Enabling the object resets the player and starts
 * the run phase, which taps the run button on a timer until a trigger zone calls JumpTrigger. The
 * first JumpTrigger call shows the jump prompt and the second makes the player jump; a later zone
 * calls JumpUpPlayer, after which the skip toggle reappears. The isRunning and isJumping flags are
 * shared by the coroutines and trigger calls to tell the phases apart, and GoMainGame hands
 * moveToPlayer and control back to the main game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PoleVaultHowToPlay : MonoBehaviour
{
    public Toggle DescriptionSkipToggle;

    public MoveToPlayer moveToPlayer;
    public PoleVaultGameController mainGameController;
    public PoleVaultGameController gameController;
    public GameObject playerObj;
    public PoalVaultPlayerController player;
    public GameObject mainPlayerObj;
    public GameObject pole1;
    public GameObject pole2;
    public GameObject pole3;
    public Canvas DescriptionCanvas;
    public GameObject yubiForRenda;
    public GameObject runButtonTop;
    public GameObject runButtonBottom;
    public GameObject jumpButtonTop;
    public GameObject jumpButtonBottom;
    public Text howToTextSub;

    /// <summary>
    /// Holds the pointer-bobbing coroutine started by RendaRunButton; that loop ends by itself once
    /// isRunning turns false.
    /// </summary>
    private Coroutine MoveRendaButtonCrt;
    /// <summary>
    /// True while the automatic run taps and pointer bobbing should go on; both loops poll it, so
    /// clearing it stops them at their next wait.
    /// </summary>
    private bool isRunning = false;
    /// <summary>
    /// Separates the first JumpTrigger call, which only shows the jump prompt, from the second,
    /// which actually jumps.
    /// </summary>
    private bool isJumping = false;

    // Start is called before the first frame update
    void Start()
    {
        DescriptionSkipToggle.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        // The reset's restart coroutine starts the tutorial, so the first tween and run taps act on
        // a player back at its start position.
        SetStartPosition();
    }

    public void SetStartPosition()
    {
        Debug.Log("set start position : " + player);
        player.SetStartPosition();
        moveToPlayer.player = playerObj;

        // After a one-second pause the player is re-enabled, its jump is reset and StartHowToPlay
        // runs again, so the tutorial begins over from the run phase.
        StartCoroutine(RestartJump());
    }

    private IEnumerator RestartJump()
    {
        yield return new WaitForSeconds(1f);
        player.gameObject.SetActive(true);
        player.RestartJump();
        StartHowToPlay();
    }

    public void StartHowToPlay()
    {
        // Only Japanese and Simplified Chinese get a sub-caption through TextLocalizer; every
        // other system language gets an empty caption.
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetJapaneseText("ジャンプ開始位置まで全力で走りましょう");
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetChineseString("让我们全力以赴开始跳跃的位置");
        }
        else
        {
            howToTextSub.text = string.Empty;
        }

        // Both flags are cleared so that a restarted pass begins in the run phase, even if the
        // previous pass ended mid-jump.
        isRunning = false;
        isJumping = false;

        // The run phase starts only after the pointer reaches the run button, 0.5 s later; the
        // parent check skips it if the tutorial was hidden meanwhile.
        yubiForRenda.transform.DOMove(runButtonBottom.transform.position, 0.5f).OnComplete(() => {
            if (transform.parent.gameObject.activeSelf) {
                gameController.CanStartRunning();
                isRunning = true;
                StartCoroutine(RunPlayer());
                StartCoroutine(RendaRunButton());
                player.GetComponent<Animator>().SetBool("runWithStick", true);
            }
        });
    }

    private IEnumerator RunPlayer()
    {
        // Sends one run tap every 0.12 s, about eight per second, for as long as isRunning holds.
        while (isRunning)
        {
            yield return new WaitForSeconds(0.12f);
            gameController.RunButtonClick();
        }
    }

    private IEnumerator RendaRunButton()
    {
        // The pointer starts bobbing one second after the run taps begin.
        yield return new WaitForSeconds(1f);
        MoveRendaButtonCrt = StartCoroutine(MoveRendaButton());
    }

    private IEnumerator MoveRendaButton()
    {
        int count = 0;
        while (isRunning)
        {
            // Even counts move the pointer to the top of the run button and odd counts to the
            // bottom. Each tween lasts as long as the wait, so the pointer swings without pause:
            // top, bottom, top, and so on.
            if (count % 2 == 0) {
                yubiForRenda.transform.DOMove(runButtonTop.transform.position, 0.2f);
            }
            else {
                yubiForRenda.transform.DOMove(runButtonBottom.transform.position, 0.2f);
            }
            count++;
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void JumpTrigger()
    {
        // On the first call the run loops stop and the pointer animates down, up and down on the
        // jump button; the player does not jump yet.
        if (!isJumping) {
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                howToTextSub.GetComponent<TextLocalizer>().SetJapaneseText("近すぎず、遠すぎず、ちょうど良いところでジャンプしよう");
            }
            else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                howToTextSub.GetComponent<TextLocalizer>().SetChineseString("让我们跳到正确的位置，不要太远，不要太远");
            }
            else
            {
                howToTextSub.text = string.Empty;
            }

            isJumping = true;
            // Clearing isRunning ends RunPlayer and MoveRendaButton at their next wait.
            isRunning = false;

            yubiForRenda.transform.DOMove(jumpButtonBottom.transform.position, 0.2f).OnComplete(() => {
                // Each chained tween checks the parent again, so callbacks from a hidden tutorial
                // don't move the pointer.
                if (transform.parent.gameObject.activeSelf) {
                    yubiForRenda.transform.DOMove(jumpButtonTop.transform.position, 0.3f).OnComplete(() => 
                    {
                        if (transform.parent.gameObject.activeSelf) {
                            yubiForRenda.transform.DOMove(jumpButtonBottom.transform.position, 0.3f);
                        }
                    });
                }
            });
        }
        else {
            // On the second call the run-with-pole animation is dropped and the jump is issued
            // through the game controller.
            player.GetComponent<Animator>().SetBool("runWithStick", false);
            gameController.PlayerJump();
        }
    }

    public void JumpUpPlayer() {
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetJapaneseText("もう一度ジャンプボタンをタップして跳ね上がりましょう");
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetChineseString("再次点击跳转按钮跳起来");
        }
        else
        {
            howToTextSub.text = string.Empty;
        }

        // The pointer animates a tap on the jump button, but the jump below is issued at once
        // rather than after the tween.
        yubiForRenda.transform.DOMove(jumpButtonTop.transform.position, 0.3f).OnComplete(() => {
            if (transform.parent.gameObject.activeSelf) {
                yubiForRenda.transform.DOMove(jumpButtonBottom.transform.position, 0.5f);
            }
        });
        gameController.PlayerJump();
        // The skip toggle appears three seconds after this jump.
        StartCoroutine(FinishHowToPlay());
    }

    private IEnumerator FinishHowToPlay()
    {
        yield return new WaitForSeconds(3f);
        DescriptionSkipToggle.gameObject.SetActive(true);
    }

    public void GoMainGame()
    {
        // The follower is pointed at the main player before the tutorial player is reset and
        // hidden.
        moveToPlayer.player = mainPlayerObj;
        player.SetStartPosition();
        player.gameObject.SetActive(false);
        mainGameController.gameObject.SetActive(true);

        // EndDescription is called only after the main controller's object has been activated.
        mainGameController.GetComponent<PoleVaultGameController>().EndDescription();
    }
}
