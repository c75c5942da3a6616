/*
 * Runs one round of a shooting mini-game from setup to result. Start places the two launch pads
 * from the camera's visible area, loads the pass and best scores, sizes the lock-on image from the
 * player's status and shows the how-to-play screen. GameStart then starts a coroutine that spawns
 * targets from the left or right pool at a shrinking interval until half the shot allowance has
 * appeared, and then brings in the boss. Each Shooting call spends one shot and passes it to the
 * hit trigger or the three boss weak points, which report back through GetPoint, SetBossDiedFlag,
 * WinBoss and LoseBoss. _judgeNextGame then scores the round once and hands off to
 * StageController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.Playables;
using UnityEngine.Advertisements;

//シューティングのゲームの進行を管理するクラス
public class ShootingGameController : MonoBehaviour
{	
    public AudioClip clip;														// ゲーム進行BGM
	public AudioClip shootingClip;												// ロケットを打つ際のSE
	public AudioClip explosionClip;												// 爆破音

	public ShootingHitTrigger trigger;											// 終着点のトリガー

	public Canvas targetCanvas;													// 出現するオブジェクトが入るキャンバス
	public Canvas PauseCanvas;													// ポーズ画面
	public Canvas ButtonCanvas;													// ゲーム開始ボタン画面
	public Canvas ScoreMiniCanvas;												// スコア録画面
	public Text shootingRemainCountText;										// 残りカウント数を表示するテキスト
	public Text shootingMiniPointText;											// スコア表示
	public GenericPool leftTarget;												// 出現するターゲットのオブジェクトプール
	public GenericPool rightTarget;												// 出現するターゲットのオブジェクトプール
	public GameObject launchPadLeft;											// 出現するターゲットの終着点 左下
	public GameObject launchPadRight;											// 出現するターゲットの終着点 右下
	public Sprite targetNormalImage;											// ノーマルの画像
	public Sprite targetUfoImage;												// 特殊ロケットの画像
	private GameObject itemCanvas;												// アイテムを選択するキャンバス
	public Image RockOnImage;													// シューンgムのターゲットになる画像
	private float shootingRockOnImgSize;										// ロケットオンオブジェクトの大きさ
	public GameObject BossObj;													// ボスオブジェクト
	public ShootingBossController bossTarget1;									// ボスの弱点
	public ShootingBossController bossTarget2;									// ボスの弱点
	public ShootingBossController bossTarget3;									// ボスの弱点
	private bool isBossBattle;													// ボスと戦っているかのフラグ
	private bool isBossDied;													// ボスが死んでいるかのフラグ
	private bool isJudged;													// 結果判定済みのフラグ
    private Camera mainCamera;													// メインのカメラ

	public AudioClip shootingAudioClip;											// ゲーム中の音声
	public AudioClip bossExplosionAudio;	 									// 爆破音

	public Text passPointText;													// クリアに必要なポイント表示
	public Text bestPointText;													// ベストポイント表示	

	public Text totalGamePointTitleText;										// 10種競技の合計ポイントの説明	
	public Text totalGamePointText;												// 10種競技の合計ポイント
	public Text totalBestGamePointTitleText;									// 10種競技の最高獲得ポイントの説明
	public Text totalBestGamePointText;											// 10種競技の最高獲得ポイント


    private int totalPoint;														// 合計ポイント
	private int shownPoint;														// 表示中の合計ポイント
	private int bestScore;														// このゲームでの最高得点
	private int resultPoint;													// 10種競技での獲得ポイント

	private bool isBestUpdate;
	private bool isDecathlonBestUpdate;

	private PoolableObject target;												// オブジェクトプールの取得用オブジェクト
	private float shootingTime;													// オブジェクトの出現感覚
	private int shootingCount;													// シュートの回数
	private int playCount;														// オブジェクトの出現数
	private int remainCount;													// 残りの出現数
	private Coroutine moveCameraCrt;

	public Canvas DescriptionCanvas;											// 説明画面
    public Image DescriptionCompImage;											// 説明画面盤面
	public Text DescriptionText;												// タイトル
	public Image DescriptionWakuImage;											// 説明画面枠
	public Text DescriptionHowToPlayText;										// HowToPlayテキスト
	public Image DescriptionImage;												// 説明画面
	public Toggle DescriptionSkipToggle;										// 説明画面スキッピング

	private bool isMainGamePlaying = false;

	private int specialTargetMaxvalue;											// 特殊ターゲットを出現させる際の最大値


	//初期化処理
    private void Awake()
    {
		// The item canvas is created once here and kept hidden until OpenItemCanvas is called.
		GameObject itemCanvasPrefab = ResourceCache.Load("Common/ItemCanvas");
		itemCanvas = GameObject.Instantiate(itemCanvasPrefab, Vector2.zero, Quaternion.identity);

		itemCanvas.SetActive(false);
	}

	public void OpenItemCanvas() {
		itemCanvas.SetActive(true);
	}
	
	// ゲーム開始時処理
    void Start()
    {
		SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);

        GameObject cameraObj = GameObject.Find("Main Camera");
        mainCamera = cameraObj.GetComponent<Camera>();

		Debug.Log(getScreenTopLeft());
		Debug.Log(getScreenBottomRight());

		// The screen helpers negate y, so for a camera centred on the origin
		// getScreenBottomRight().y is the bottom edge. The pads therefore sit near the side edges
		// and below the centre.
		launchPadLeft.transform.position = new Vector2(
			getScreenTopLeft().x*0.9775281f,
			getScreenBottomRight().y*0.58000004f
		);

		launchPadRight.transform.position = new Vector2(
			getScreenBottomRight().x*0.9775281f,
			getScreenBottomRight().y*0.58000004f
		);


		ButtonCanvas.gameObject.SetActive(false);
		ScoreMiniCanvas.gameObject.SetActive(false);
		
//		Constants reset

		AllGameDifinition.setShootingInfo();
		// The shot allowance is 20. TargetAppear hands over to the boss once remainCount/2 = 10
		// targets have appeared.
		remainCount = 20;

		totalPoint = 0;
		shootingCount = 0;
		playCount = 0;
		// This is the first spawn delay in seconds. _targetAppear cuts it by 0.15 on each spawn,
		// so the tenth target comes after a 2.65 s wait and the boss after a further 2.5 s.
		shootingTime = 4f;
		
		_setPassPoint();
		_setDefaultPoint();
		_setTotalGamePoint();

		// This must run before GameStart, because GameStart scales the size and special-target
		// value loaded here.
		_setRockOnImageSize();

		// On the first visit the skip toggle is hidden and the guide is marked as shown. Later
		// visits offer the toggle.
		if(PlayerPrefs.GetInt(Constants.howToPlayShownShooting,0) == 0) {
			DescriptionSkipToggle.gameObject.SetActive(false);
			PlayerPrefs.SetInt(Constants.howToPlayShownShooting,1);
		} else {
			DescriptionSkipToggle.gameObject.SetActive(true);
		}
		DescriptionCanvas.gameObject.SetActive(true);
		DescriptionCanvas.transform.Find("GameObject").GetComponent<ShootingHowToPlay>().StartHowToPlay();
    }


	//シューティング1回分の処理
	public void Shooting() {

		Debug.Log("Shooting ####");

		//audio play
		SingletonMonoBehaviour<AudioSePlay>.Instance.SetShootingAudioSource(shootingClip);
		
		// The shot sound plays first, but after the boss dies or the round is judged, shots are no
		// longer counted.
		if(isBossDied || isJudged) {
			return; 
		}

		shootingCount++;
		// The remaining-shot text is the allowance minus the shots fired, so after 3 shots it
		// reads "x  17".
		shootingRemainCountText.text = "x  " + (remainCount - shootingCount);

		if(!isBossBattle) {
			trigger.Shooting();
		} else {
			bossTarget1.Shooting();
			bossTarget2.Shooting();
			bossTarget3.Shooting();
		}

		// ボスを倒した一発ならWinBossで判定
		if(shootingCount >= remainCount && !isBossDied) {
			// The last shot can also reach here after WinBoss or LoseBoss. The isJudged guard
			// inside makes later calls do nothing.
			_judgeNextGame();
		}
	}

	//ボスが死んでいるかのフラグをセットする
	public void SetBossDiedFlag(bool flag) {
		isBossDied = flag;
	}

	//ボスを討伐時の処理
	public void WinBoss() {
		// A boss kill adds a flat 1000 to the real total, and the shown score then counts up to
		// it.
		totalPoint += 1000;
		// The tween moves Number from the shown value to totalPoint over one second. totalPoint
		// already holds the final value, so judging never depends on the animation.
		DOTween.To(()=> Number, x=> Number = x, totalPoint, 1.0f);
		SingletonMonoBehaviour<AudioSePlay>.Instance.SetExplosionAudioSource(explosionClip);

		_judgeNextGame();
	}

	//ボスに倒された時の処理
	public void LoseBoss() {
		_judgeNextGame();
	}

//	MoveCamera

	private void _moveCamera() {
		// Shows the pass and best scores on the description canvas, then starts the timed
		// hand-over to the start button.
		DescriptionText.text = "PASS : " + AllGameDifinition.passPoint.ToString() + "\n" + "BEST : " + bestScore.ToString();
		DescriptionCanvas.gameObject.SetActive(true);
		moveCameraCrt = StartCoroutine(moveCameraToStart());
	}

	IEnumerator moveCameraToStart() {
		// After 5 seconds every description element shrinks to 1% over one second. The canvas is
		// hidden only when the image tween completes.
		yield return new WaitForSeconds(5);
		DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
		DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
		DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
		DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
		DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
		DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f).OnComplete(() =>
		{
			DescriptionCanvas.gameObject.SetActive(false);
			Debug.Log("on complete 2");
		});
		// The start button is enabled as soon as the shrink tweens begin, not when they finish.
		ButtonCanvas.gameObject.SetActive(true);
	}

	public void SkipDescription() {
		// Only acts when the player has ticked the skip toggle. The toggle is cleared so that it
		// starts unticked next time.
		if(DescriptionSkipToggle.isOn == false) {
			return;
		}
		DescriptionSkipToggle.isOn = false;
		DescriptionCanvas.gameObject.SetActive(false);
		DescriptionCanvas.transform.Find("GameObject").GetComponent<ShootingHowToPlay>().EndDescription();
		// Before the first skip this restores the start button. After that, isMainGamePlaying is
		// true and later skips restore the pause and score canvases instead.
		if(isMainGamePlaying) {
			PauseCanvas.gameObject.SetActive(true);
			ScoreMiniCanvas.gameObject.SetActive(true);
		} else {
			ButtonCanvas.gameObject.SetActive(true);
		}
		if(!isMainGamePlaying) {
			isMainGamePlaying = true;
		}
	}

	public void OpenDescription() {
		// Pause and score canvases are hidden while the guide is open. SkipDescription restores
		// them.
		PauseCanvas.gameObject.SetActive(false);
		ScoreMiniCanvas.gameObject.SetActive(false);
		DescriptionCanvas.gameObject.SetActive(true);
		DescriptionCanvas.transform.Find("GameObject").GetComponent<ShootingHowToPlay>().StartHowToPlay();
	}

	//ゲーム開始情報
	public void GameStart() {

		// Item type 5 enlarges the lock-on image by 10% and type 6 by 20%. They also lower
		// specialTargetMaxvalue by 3 or 6, which raises the chance of a special target in
		// _targetAppear.
		if(AllGameDifinition.gameItemType == 5) {
			shootingRockOnImgSize = shootingRockOnImgSize*1.1f;
			specialTargetMaxvalue = specialTargetMaxvalue - 3;
		} else if(AllGameDifinition.gameItemType == 6) {
			shootingRockOnImgSize = shootingRockOnImgSize*1.2f;
			specialTargetMaxvalue = specialTargetMaxvalue - 6;
		}

		RockOnImage.GetComponent<RectTransform>().sizeDelta = new Vector2(shootingRockOnImgSize, shootingRockOnImgSize);

		// The hit box is 60% of the image side, so a 100-unit image gets a 60 by 60 collider.
		float boxColliderSize = shootingRockOnImgSize * 0.6f;
		RockOnImage.GetComponent<BoxCollider2D>().size = new Vector2(boxColliderSize, boxColliderSize);

		Debug.Log("shootingRockOnImgSize : " + shootingRockOnImgSize);

		ButtonCanvas.gameObject.SetActive(false);
		ScoreMiniCanvas.gameObject.SetActive(true);
		StartCoroutine(TargetAppear());
	}


	//ボス画面に移行
	void _bossAppear() {
		BossObj.SetActive(true);
		BossObj.GetComponent<ShootingBossController>().SetMovingFlag(true);
	}

	//ゲームポイントの処理
	public int Number {
		get { return shownPoint; }
		set
		{
			shownPoint = value;
			shootingMiniPointText.text = shownPoint.ToString();
		}
	}

	//スコアの取得
	public void GetPoint(int point) {
		totalPoint += point;
		DOTween.To(()=> Number, x=> Number = x, totalPoint, 1.0f);
	}


	//コルーチン　一定時間間隔でオブジェクトをインスタンスする
    IEnumerator TargetAppear()
    {
        while (true)
        {
			yield return new WaitForSeconds(shootingTime);
			// The check runs after each wait. So once 10 targets have appeared, the next wait ends
			// with the boss appearing and the loop stops for good.
			if(playCount >= remainCount/2) {
				isBossBattle = true;
				_bossAppear();
				break;
			} else {
				_targetAppear();
			}
		}
    }

	//プレイヤーのロケットオンオブジェクトの大きさやターゲットになる際のパーセンテージを取得する
	private void _setRockOnImageSize() {
		// The base lock-on size and special-target value come from the player's status. GameStart
		// may scale them later by item type.
		shootingRockOnImgSize = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetShootingRockOnImgSize();
		Debug.Log("rock on image size : " + shootingRockOnImgSize);
		RockOnImage.GetComponent<RectTransform>().sizeDelta = new Vector2(shootingRockOnImgSize, shootingRockOnImgSize);

		float boxColliderSize = shootingRockOnImgSize * 0.6f;
		RockOnImage.GetComponent<BoxCollider2D>().size = new Vector2(boxColliderSize, boxColliderSize);

		specialTargetMaxvalue = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetShootingSpecialTargetMaxValue();
		Debug.Log("special target max value : " + specialTargetMaxvalue);
	}

    //左右2つのうち１つからランダムにオブジェクトをインスタンスする
	private void _targetAppear() {
		playCount++;

		shootingTime -= 0.15f;

		// The integer Random.Range excludes its upper bound, so this returns 1 or 2, an even split
		// between left and right.
		if(UnityEngine.Random.Range(1,3) == 1) {
			target = leftTarget.Place(Vector2.zero);
			// Random.Range(1, max) yields 1 to max-1, so with max 30 a special target has an 11/29
			// chance, and with max 24 an 11/23 chance. Any max of 12 or less makes every target
			// special.
			if(UnityEngine.Random.Range(1,specialTargetMaxvalue) <= 11) {
				target.GetComponent<Image>().sprite = targetUfoImage;
				target.transform.localScale = new Vector3(1.0f,2.0f,0.0f);
				target.GetComponent<ShootingTarget>().SetTargetType(true);
			} else {
				target.GetComponent<Image>().sprite = targetNormalImage;
				target.transform.localScale = new Vector3(0.6f,0.6f,0.0f);
				target.GetComponent<ShootingTarget>().SetTargetType(false);
			}
			// Only an object with no parent is attached to the target canvas. A reused pool object
			// keeps the parent it already has.
			if (!target.transform.parent) {
				target.transform.parent = targetCanvas.transform;
			}
			// The pad's local position is copied as the target's start point.
			target.GetComponent<RectTransform>().localPosition = launchPadLeft.transform.localPosition;
		} else {
			target = rightTarget.Place(Vector2.zero);
			if(UnityEngine.Random.Range(1,specialTargetMaxvalue) <= 11) {
				target.GetComponent<Image>().sprite = targetUfoImage;
				target.transform.localScale = new Vector3(1.0f,2.0f,0.0f);
				target.GetComponent<ShootingTarget>().SetTargetType(true);
			} else {
				target.GetComponent<Image>().sprite = targetNormalImage;
				target.transform.localScale = new Vector3(0.6f,0.6f,0.0f);
				target.GetComponent<ShootingTarget>().SetTargetType(false);
			}
			if (!target.transform.parent) {
				target.transform.parent = targetCanvas.transform;
			}
			target.GetComponent<RectTransform>().localPosition = launchPadRight.transform.localPosition;
		}
	}

	//クリアに必要なポイントとベストスコアの表示
	private void _setPassPoint() {
		passPointText.text = AllGameDifinition.passShootingPoint.ToString();

		// A missing best-score key reads as 0.
		bestScore = LoadHighScore(Constants.shootingBestScoreKey);
		bestPointText.text = bestScore.ToString();
	}

	//ポイント部分のデフォルト表示
	private void _setDefaultPoint() {
		shootingMiniPointText.text = "-";
		shootingRemainCountText.text = "x  " + remainCount;
	}

	private void _setTotalGamePoint() {
		if(AllGameDifinition.isDecathlon) {
			totalGamePointText.text = AllGameDifinition.totalPoint.ToString() + " P";

			int bestPoint = 0;
			// Only list lengths 3, 5 and 12 have a stored decathlon best. Any other length shows 0
			// P.
			if(AllGameDifinition.playListCount == 3) {
				bestPoint = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
			} else if(AllGameDifinition.playListCount == 5) {
				bestPoint = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
			} else if(AllGameDifinition.playListCount == 12) {
				bestPoint = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
			}

			totalBestGamePointText.text = bestPoint.ToString() + " P";
		} else {
			totalGamePointTitleText.gameObject.SetActive(false);
			totalGamePointText.gameObject.SetActive(false);

			totalBestGamePointTitleText.gameObject.SetActive(false);
			totalBestGamePointText.gameObject.SetActive(false);
		}
	}

	//次のゲームに進むかの判定（クリアしているか）
	private void _judgeNextGame() {
		// isJudged is set before any scoring, so the round's result and saves happen once even
		// when Shooting and WinBoss both call this.
		if(isJudged) {
			return;
		}
		isJudged = true;
		// Training rounds save no best score and compute no result points, so resultPoint stays 0
		// for them.
		if(!AllGameDifinition.trainingFlag) {
			_judgeBestScore();

			_setTotalPoint();
		}

		// The total must exceed the pass point. Equalling it counts as a game over.
		if(totalPoint > AllGameDifinition.passShootingPoint) {
			SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypeShooting);
			
			AllGameDifinition.passString = AllGameDifinition.passShootingPoint.ToString() + " P";
			AllGameDifinition.resultString = totalPoint.ToString() + " P ";
			AllGameDifinition.pointString = resultPoint.ToString() + " P";

			GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 4.0f, false);
			if(AllGameDifinition.isDecathlon) {
				GetComponent<StageController>().SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
			}
		} else {
			GetComponent<StageController>().GameOver(AllGameDifinition.playList[0],4.0f);
		}
	}

	//ハイスコアを過去のものと比較する
	private void _judgeBestScore() {

		Debug.Log("current score : " + totalPoint);

		int oldScore = PlayerPrefs.GetInt(Constants.shootingBestScoreKey, 0);
		// Only a strictly higher score replaces the best and marks isBestUpdate for the ranking
		// send in _setTotalPoint.
		if(oldScore < totalPoint) {
			isBestUpdate = true;
			PlayerPrefs.SetInt(Constants.shootingBestScoreKey, totalPoint);
		}
	}

	private void _setTotalPoint() {
		int difficultyCorrectNum = 0;
		if(AllGameDifinition.isDecathlon == false) {
			if(AllGameDifinition.difficulty == 0) {
				difficultyCorrectNum = 400;
			} else if(AllGameDifinition.difficulty == 1) {
				difficultyCorrectNum = 600;
			} else if(AllGameDifinition.difficulty == 2) {
				difficultyCorrectNum = 900;
			}
		} else {
			if(AllGameDifinition.difficulty == 0) {
				difficultyCorrectNum = 300;
			} else if(AllGameDifinition.difficulty == 1) {
				difficultyCorrectNum = 500;
			} else if(AllGameDifinition.difficulty == 2) {
				difficultyCorrectNum = 800;
			}
		}
		// Integer division truncates, so a total below the pass point gives a negative share. For
		// example, total 3000 and pass 2000 outside a decathlon on difficulty 1 gives 1000/25 +
		// 600 = 640. From 10000 up, the divisor is 10.
		if(totalPoint < 10000) {
			resultPoint = (totalPoint - AllGameDifinition.passShootingPoint)/25;
		} else {
			resultPoint = (totalPoint - AllGameDifinition.passShootingPoint)/10;
		}
		resultPoint = resultPoint + difficultyCorrectNum;
		
		// This must run before the ranking branch below, because isDecathlonBestUpdate is set only
		// inside _setDecathlonTotalPoint.
		if(AllGameDifinition.isDecathlon) {
			_setDecathlonTotalPoint();
		} else {
			SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);
		}
		
		// A missing name key returns the null default, which the checks below use to skip sending.
		string playerName = PlayerPrefs.GetString(Constants.userNameKey,null);

		if(isBestUpdate && isDecathlonBestUpdate) {
			if(playerName != null) {
				Debug.Log("ranking send double");
				SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(playerName,
				AllGameDifinition.rankingKeyName, totalPoint, AllGameDifinition.totalPoint);
			}
		} else if(isBestUpdate) {
			if(playerName != null) {
				Debug.Log("ranking send single");
				SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(playerName,
				AllGameDifinition.rankingKeyName, totalPoint, 0f);
			}
		} else if(isDecathlonBestUpdate) {
			SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(
				playerName, AllGameDifinition.rankingKeyName, 0f, AllGameDifinition.totalPoint);
		}
	}


	private void _setDecathlonTotalPoint() {
		// This adds the round's result points to the shared running total across the event list.
		AllGameDifinition.totalPoint = AllGameDifinition.totalPoint + resultPoint;
		totalGamePointText.text = AllGameDifinition.totalPoint.ToString() + " P";
		
		int playListCount = AllGameDifinition.playListCount;

		Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playListCurrentNum);
		Debug.Log("_setDecathlonTotalPoint " + playListCount);
		Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playList[0]);
		// The decathlon best is checked only when the current event number equals the list length,
		// that is on the last event, before the counter is increased below.
		if(AllGameDifinition.playListCurrentNum == playListCount) {
			int decathlonBestScore = 0;
			if(playListCount == 3) {
				decathlonBestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
			} else if(playListCount == 5) {
				decathlonBestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
			} else if(playListCount == 12) {
				decathlonBestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
			}

			if(AllGameDifinition.totalPoint > decathlonBestScore) {
				isDecathlonBestUpdate = true;
				if(playListCount == 3) {
					PlayerPrefs.SetInt(Constants.decathlonThreeBestScoreKey, AllGameDifinition.totalPoint);
				} else if(playListCount == 5) {
					PlayerPrefs.SetInt(Constants.decathlonFiveBestScoreKey, AllGameDifinition.totalPoint);
				} else if(playListCount == 12) {
					PlayerPrefs.SetInt(Constants.decathlonAllBestScoreKey, AllGameDifinition.totalPoint);
				}
			}
		}
		
		AllGameDifinition.playListCurrentNum++;
	}

	// Save the value of High Score to PlayerPrefs
	private void SaveHighScore(string key, int score)
	{
		Debug.Log("Save : key : " + key + "  score : " + score);
		PlayerPrefs.SetInt(key, score);
		PlayerPrefs.Save();
	}

	// Load High Score from PlayerPrefs
	int LoadHighScore(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	//カメラの表示枠左上取得
	Vector3 getScreenTopLeft()
	{
		Vector3 orgPosition=mainCamera.ScreenToWorldPoint(Vector3.zero);
		// ScreenToWorldPoint of pixel (0,0) is the bottom-left in world space. Flipping y gives
		// the top-left for a camera centred on the origin.
		orgPosition.Scale(new Vector3(1,-1,1));
		return orgPosition;
	}

	//カメラの表示枠右下取得
	Vector3 getScreenBottomRight()
	{
		// The screen's top-right pixel is converted and y is flipped the same way.
		Vector3 orgPosition=mainCamera.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		orgPosition.Scale(new Vector3(1,-1,1));
		return orgPosition;
	}

	private void SetNumberFirst(int x) {
		Number = x;
	}

	private void SetNumberSecond(int x) {
		Number = x;
	}
}
