/*
 * Runs the end of a stage: after a delay it shows the clear or game-over canvas with its sound and
 * builds a hidden ranking canvas that is revealed later. It also records decathlon scores, removes
 * a cleared stage from the static play list, and counts single-play clears into PlayerPrefs
 * mission flags. The coroutines share the canvas fields and AllGameDifinition state, so their
 * delays fix the order they run in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageController : MonoBehaviour
{
	/// <summary>
	/// Assigned by GetRanking; RankingCanvasEnable and DecathlonRankingEnable read it, so
	/// GetRanking must have run first.
	/// </summary>
	GameObject rankingCanvas;
	/// <summary>
	/// Assigned only by GetDecathlonRanking, which runs only once a decathlon play list is used up.
	/// </summary>
	GameObject decathlonRankingCanvas;
	
	// ステージクリアしたとき
	public void StageComplete(int stageNum , float time = 8f, bool isTate = false) {
		Debug.Log("1:" + this);
		Debug.Log("2:" +  gameObject.GetComponent<StageController>());
		// The result canvas comes after 4 seconds and the ranking after 5, so CompleteCanvas
		// updates playList before GetRanking tests playList[0].
		StartCoroutine(CompleteCanvas(stageNum, 4f, isTate));
		StartCoroutine(GetRanking(stageNum, 5f));
		Debug.Log("stage complete controller");
	}

	// 10種競技のスコアセット
	public void SetDecathlonScore(int stageNum, int score)
	{
		// ステージの静的変数の取得
		Dictionary<string, int> score_dic = AllGameDifinition.DecathlonScoreDictionary;
		// 対象ステージにスコアセット
		score_dic[AllGameDifinition.DecathlonDictionary[stageNum]] = score;
		Debug.Log("set decathlon score : " + score_dic[AllGameDifinition.DecathlonDictionary[stageNum]] + " : " + score);
		// 静的変数に戻す
		AllGameDifinition.DecathlonScoreDictionary = score_dic;
	}

	// ゲームオーバーの時
	public void GameOver(int stageNum, float time = 8f) {
		Debug.Log("gameover ");
		// GameOverCanvas sets playList[0] to -1 at 4 seconds, before GetRanking checks it at 5, so
		// no decathlon ranking is fetched after a loss.
		StartCoroutine(GameOverCanvas(stageNum, 4f));
		StartCoroutine(GetRanking(stageNum, 5f));
	}
	
	// 演出終了
	public void FinishStageCompleteCanvas()
	{
		StartCoroutine(RankingCanvasEnable(1f));
	}

	// 10種競技のランキング表示
	public void DecathlonRankingEnable()
	{
		// Both ranking canvases must exist; the stage ranking is hidden and the decathlon one
		// shown with its end buttons.
		rankingCanvas.GetComponent<Canvas>().enabled = false;
		decathlonRankingCanvas.GetComponent<Canvas>().enabled = true;
		decathlonRankingCanvas.GetComponent<CommonRankingCanvasController>().SetDecathlonEndButtonSet();
	}

	IEnumerator GetRanking(int stageNum, float time = 5f) {
		yield return new WaitForSeconds(time);
		// Only LandscapeLeft loads the landscape prefab; any other orientation gets the Tate one,
		// kept hidden while its data loads.
		if (Screen.orientation == ScreenOrientation.LandscapeLeft) {
			GameObject originalRanking = ResourceCache.Load("Ranking/CommonRankingCanvas");
			rankingCanvas = Instantiate(originalRanking, Vector2.zero, Quaternion.identity);
			rankingCanvas.GetComponent<Canvas>().enabled = false;
			rankingCanvas.GetComponent<CommonRankingCanvasController>().SetRankingType(stageNum);
			rankingCanvas.transform.Find("CommonScrollView").transform.Find("Content").GetComponent<GetRankingData>().GetRanking(stageNum);
		}
		else {
			GameObject originalRanking = ResourceCache.Load("Ranking/CommonRankingCanvasTate");
			rankingCanvas = Instantiate(originalRanking, Vector2.zero, Quaternion.identity);
			rankingCanvas.GetComponent<Canvas>().enabled = false;
			rankingCanvas.GetComponent<CommonRankingCanvasController>().SetRankingType(stageNum);
			rankingCanvas.transform.Find("CommonScrollView").transform.Find("Content").GetComponent<GetRankingData>().GetRanking(stageNum);
		}

		Debug.Log("stage complete playList : " + AllGameDifinition.playList[0]);
		// playList[0] is 0 only after the list's last stage was cleared and -1 after a game over,
		// so this fires only for a finished decathlon.
		if (AllGameDifinition.isDecathlon && AllGameDifinition.playList[0] == 0)
		{
			StartCoroutine(GetDecathlonRanking());
		}
	}

	IEnumerator GetDecathlonRanking()
	{
		yield return new WaitForSeconds(5f);
		// ゲーム数に合わせて、ランキング取得タイプを決定する
		int stageNum = 0;
		// Maps the game count to a ranking type: 3 gives 30, 5 gives 50, 12 gives 100, any other
		// count leaves 0.
		if (AllGameDifinition.playListCount == 3) {
			stageNum = 30;
		}
		else if (AllGameDifinition.playListCount == 5) {
			stageNum = 50;
		}
		else if (AllGameDifinition.playListCount == 12) {
			stageNum = 100;
		}
		Debug.Log("GetDecathlonRanking : " + stageNum);
		if (Screen.orientation == ScreenOrientation.LandscapeLeft) {
			GameObject originalRanking = ResourceCache.Load("Ranking/CommonRankingCanvas");
			decathlonRankingCanvas = Instantiate(originalRanking, Vector2.zero, Quaternion.identity);
			decathlonRankingCanvas.GetComponent<Canvas>().enabled = false;
			decathlonRankingCanvas.GetComponent<CommonRankingCanvasController>().SetRankingType(stageNum);
			decathlonRankingCanvas.transform.Find("CommonScrollView").transform.Find("Content").GetComponent<GetRankingData>().GetRanking(stageNum);
		}
		else {
			GameObject originalRanking = ResourceCache.Load("Ranking/CommonRankingCanvasTate");
			decathlonRankingCanvas = Instantiate(originalRanking, Vector2.zero, Quaternion.identity);
			decathlonRankingCanvas.GetComponent<Canvas>().enabled = false;
			decathlonRankingCanvas.GetComponent<CommonRankingCanvasController>().SetRankingType(stageNum);
			decathlonRankingCanvas.transform.Find("CommonScrollView").transform.Find("Content").GetComponent<GetRankingData>().GetRanking(stageNum);
		}
		// Built 10 seconds after the stage ended, hidden, with button set 2.
		decathlonRankingCanvas.GetComponent<CommonRankingCanvasController>().SetButton(2);
	}

	IEnumerator GameOverCanvas(int stageNum, float time) {
		yield return new WaitForSeconds(time);
		SingletonMonoBehaviour<AudioPlay>.Instance.SetGameOverAudio();
		GameObject gameOverCanvas = null;
		if (Screen.orientation == ScreenOrientation.LandscapeLeft) {
			gameOverCanvas = ResourceCache.Load("Common/GameOverCanvas");
		}
		else {
			gameOverCanvas = ResourceCache.Load("Common/GameOverCanvasTate");
		}
		Instantiate(gameOverCanvas, new Vector3(0, 0, 0), Quaternion.identity);
		// プレイリストクリア
		AllGameDifinition.playList[0] = -1;
		// ランキングの画面を後から表示
        StartCoroutine(RankingCanvasEnable(8f));
	}

	IEnumerator CompleteCanvas(int stageNum , float time, bool isTate) {
		yield return new WaitForSeconds(time);
		SingletonMonoBehaviour<AudioPlay>.Instance.SetStageCompleteAudio();
		GameObject completeCanvas = null;
		// Here the layout follows the isTate argument, not the screen orientation.
		if (isTate) {
			completeCanvas = ResourceCache.Load("Common/StageCompleteCanvasTate");
			
		}
		else {
			completeCanvas = ResourceCache.Load("Common/StageCompleteCanvas");
		}
		// The StageController is handed to the loaded original before Instantiate, not to the new
		// copy.
		completeCanvas.transform.Find("GameObject").GetComponent<StageCompleteController>().SetStageController (gameObject.GetComponent<StageController> ());
		Instantiate(completeCanvas, new Vector3(0, 0, 0), Quaternion.identity);
		

		// 配列の削除
		for (int i = 0; i < AllGameDifinition.playList.Length; ++i) {
			if (AllGameDifinition.playList [i] == stageNum) {
				// Only the first matching entry is zeroed; the block below copies the nonzero
				// entries, in order, into an array one shorter.
				Array.Clear (AllGameDifinition.playList, i, 1);
				break;
			}
		}
		// ソートする
		if (AllGameDifinition.playList.Length > 1) {
			// Example: [4, 2, 9] clearing 2 becomes [4, 0, 9], then [4, 9]; a one-entry list stays
			// [0], which GetRanking reads as finished.
			int j = 0;
			int[] sortedList = new int[AllGameDifinition.playList.Length - 1];
			for (int i = 0; i < AllGameDifinition.playList.Length; ++i) {
				if (AllGameDifinition.playList [i] != 0) {
					sortedList [j] = AllGameDifinition.playList [i];
					j++;
				}
			}
			AllGameDifinition.playList = sortedList;
		}

		// 1人プレイならプレイ回数増加
		if (!AllGameDifinition.isDecathlon)
		{
			// 1人プレイの合計クリア数取得
			int allSinglePlayCount = PlayerPrefs.GetInt("SinglePlayClearCount", 0);
			// The count rises by one per clear, so each band's flag is set as the count enters it:
			// the 10th clear sets the ten flag, the 30th the thirty flag.
			allSinglePlayCount += 1;
			PlayerPrefs.SetInt("SinglePlayClearCount", allSinglePlayCount);
			if (10 <= allSinglePlayCount && allSinglePlayCount < 30) {
				if(PlayerPrefs.GetInt(Constants.missionSinglePlayTen, 0) != 1) {
					PlayerPrefs.SetInt(Constants.missionSinglePlayTen, 1);
                }
			}
			else if(30 <= allSinglePlayCount && allSinglePlayCount < 50) {
				if(PlayerPrefs.GetInt(Constants.missionSingleThirty, 0) != 1) {
					PlayerPrefs.SetInt(Constants.missionSingleThirty, 1);
                }
			}
			else if(50 <= allSinglePlayCount && allSinglePlayCount < 100) {
				if(PlayerPrefs.GetInt(Constants.missionSingleFifty, 0) != 1) {
					PlayerPrefs.SetInt(Constants.missionSingleFifty, 1);
                }
			}
			else if(100 <= allSinglePlayCount) {
				if(PlayerPrefs.GetInt(Constants.missionSingleHundred, 0) != 1) {
					PlayerPrefs.SetInt(Constants.missionSingleHundred, 1);
                }
			}
		}
	}

	IEnumerator RankingCanvasEnable(float time) {
		yield return new WaitForSeconds(time);
		Debug.Log("ranking enable");
		// Scrolls the list to the top before the canvas is shown.
		rankingCanvas.transform.Find("CommonScrollView").GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1.0f;
		rankingCanvas.GetComponent<Canvas>().enabled = true;
	}

	/// <summary>
	/// Loads the named scene after the given delay in seconds.
	/// </summary>
	IEnumerator SceneLoad(string name, float time) {
		yield return new WaitForSeconds(time);
		SceneManager.LoadScene(name);
	}
}
