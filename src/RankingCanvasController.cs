/*
 * Shows a scrollable leaderboard for one competition at a time, fed by a coroutine that fetches
 * each ranking type in turn. Start builds a pool of 100 row objects and marks every ranking type
 * as not yet requested. It then launches GetRanking, which asks the GetRankingData component for
 * one type at a time. When a type's response arrives, GetRanking copies the RankingManager
 * singleton's cached list and the player's local best into fields. SelectCompetition renders a
 * type at once when its status is complete; otherwise it shows the loading view and lets
 * CheckRankingStatus poll until the status settles, then call it again.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;


public class RankingCanvasController : MonoBehaviour
{
	/// <summary>
	/// Row template; each row must have children named RankText, NameText, ScoreText and Image,
	/// which the renderers look up by name when filling it.
	/// </summary>
	public RectTransform prefab;
	/// <summary>
	/// Parent of the visible rows; pooled rows not in use are detached from it rather than
	/// destroyed.
	/// </summary>
	public GameObject content;
	public Canvas CompetitionSelectCanvas;
	public Image LoadingView;
	public Button SelectButton;

	/// <summary>
	/// Component on the same object that issues the per-type request and reports its progress;
	/// GetRanking reads a status of 1 as a finished response, 2 as a failure and anything else as
	/// still pending.
	/// </summary>
	GetRankingData ranking;
	/// <summary>
	/// Player's own best for the type being shown: int types use myDataInt, time and distance types
	/// myDataDouble. Written by _setRankData and restored from myDataByType before a render.
	/// </summary>
	int myDataInt;
	double myDataDouble;
	/// <summary>
	/// Snapshot of both own-score fields per type, taken when that type finished loading, so
	/// switching types restores the matching own score; e.g. after type 3 loads with a best of 540,
	/// entry 3 holds (540, whatever myDataDouble held then).
	/// </summary>
	Dictionary<int, (int, double)> myDataByType = new Dictionary<int, (int, double)>();
	public Text rankingText;

	public GameObject totalRankingCanvas;
	/// <summary>
	/// Set once GetRanking reaches the 999 key, which ends its loop.
	/// </summary>
	bool isEnd = false;

	/// <summary>
	/// Pool of 100 rows reused by both renderers; its size caps how many ranked entries can be
	/// shown.
	/// </summary>
	RectTransform[] itemList;
	/// <summary>
	/// Extra row shown for the player when they are absent from the list; destroyed at the next
	/// render.
	/// </summary>
	RectTransform ownItem;

	// ランキングデータ用の変数
	private Dictionary<string[], string> rankDataDouble100m = new Dictionary<string[], string>();
	/// <summary>
	/// These caches are keyed by two-element {name, displayName} arrays compared by reference, so
	/// every fetched record stays a distinct key; the renderers number rows in the order the
	/// dictionary enumerates them.
	/// </summary>
	private Dictionary<string[], string> rankDataDoubleLongJump = new Dictionary<string[], string>();
	private Dictionary<string[], int> rankDataIntArchery = new Dictionary<string[], int>();
	private Dictionary<string[], string> rankDataDoubleJavelin = new Dictionary<string[], string>();
	private Dictionary<string[], string> rankDataDoubleTrippleJump = new Dictionary<string[], string>();
	private Dictionary<string[], string> rankDataDoubleHammer = new Dictionary<string[], string>();
	private Dictionary<string[], string> rankDataDoubleHurdle = new Dictionary<string[], string>();
	private Dictionary<string[], string> rankDataDoublePoleVault = new Dictionary<string[], string>();
	private Dictionary<string[], int> rankDataIntCurling = new Dictionary<string[], int>();
	private Dictionary<string[], int> rankDataIntCanoe = new Dictionary<string[], int>();
	private Dictionary<string[], int> rankDataIntShooting = new Dictionary<string[], int>();
	private Dictionary<string[], int> rankDataIntTrampoline = new Dictionary<string[], int>();
	private Dictionary<string[], int> rankDataIntThree = new Dictionary<string[], int>();
	private Dictionary<string[], int> rankDataIntFive = new Dictionary<string[], int>();
	private Dictionary<string[], int> rankDataIntAll = new Dictionary<string[], int>();



	// ランキング種別ごとに0(ランキング取得中)2(取得失敗), 9(未取得), 99(取得完了)
	private Dictionary<int, int> rankingStatus = new Dictionary<int, int>();
	/// <summary>
	/// Last type passed to SelectCompetition; in this class it is only logged.
	/// </summary>
	private int currentSelectType;

	// Start is called before the first frame update
	void Start()
	{
		// Rows are created once without a parent; each render attaches as many as it needs under
		// content.
		itemList = new RectTransform[100];
		for (int i = 0; i < 100; i++)
		{
			itemList[i] = Instantiate(prefab);
		}

		ranking = GetComponent<GetRankingData>();

		// Keys are the ranking types plus 999, a sentinel that GetRanking treats as the end of the
		// list; 9 marks a type not yet requested.
		rankingStatus.Add(1, 9);
		rankingStatus.Add(2, 9);
		rankingStatus.Add(3, 9);
		rankingStatus.Add(4, 9);
		rankingStatus.Add(5, 9);
		rankingStatus.Add(6, 9);
		rankingStatus.Add(7, 9);
		rankingStatus.Add(8, 9);
		rankingStatus.Add(9, 9);
		rankingStatus.Add(10, 9);
		rankingStatus.Add(11, 9);
		rankingStatus.Add(12, 9);
		rankingStatus.Add(30, 9);
		rankingStatus.Add(50, 9);
		rankingStatus.Add(100, 9);
		rankingStatus.Add(999, 9);


		// The loading view stays up until CheckRankingStatus(1) sees type 1 finish or fail.
		LoadingView.gameObject.SetActive(true);
		CompetitionSelectCanvas.gameObject.SetActive(false);

		StartCoroutine(CheckRankingStatus(1));
		// ランキングキャンバスを表示
		totalRankingCanvas.SetActive(true);

		// On success this is replaced by the title set in SelectCompetition(1).
		rankingText.text = "100 m";
		StartCoroutine(GetRanking());
	}

	/// <summary>
	/// Every half second, walks the status keys and advances at most one request. A type at 9 is
	/// requested, set to 0, and the pass stops, so only one request is outstanding. A type at 0
	/// becomes 99 or 2 once the response status reads 1 or 2, and the pass goes on to the next key;
	/// a pending response stops the pass. Types at 99 or 2 are skipped, so the 999 sentinel is
	/// reached only after every earlier type has settled; a failed type is never requested again.
	/// </summary>
	IEnumerator GetRanking()
	{
		List<int> keyList = new List<int>(rankingStatus.Keys);

		while (!isEnd)
		{
			yield return new WaitForSeconds(0.5f);
			foreach (int key in keyList)
			{
				if (key == 999)
				{
					isEnd = true;
					break;
				}

				if (rankingStatus[key] == 9)
				{
					// Status 0 right after asking makes the next pass check the response instead
					// of asking again.
					ranking.GetRankingForMenu(key);
					rankingStatus[key] = 0;
					break;
				}
				else if (rankingStatus[key] == 0)
				{
					// リクエストへのレスポンスを確認する
					if (ranking.GetRankDataStatus() == 1)
					{
						// The cached list and myDataByType are filled before status 99 is set, so
						// SelectCompetition never sees 99 for a type without its data.
						_setRankData(key);
						rankingStatus[key] = 99;

						// Only type 1 is drawn automatically, as it is the list shown on open.
						if (key == 1)
						{
							_displayRankingData(key);
						}
					}
					else if (ranking.GetRankDataStatus() == 2)
					{
						// リクエストエラー
						rankingStatus[key] = 2;
					}
					else
					{
						// リクエスト中、ループを抜けwaitに戻る
						break;
					}
				}
				else
				{
					continue;
				}
			}
		}
	}

	/// <summary>
	/// Reads the player's stored best for the type and the list the manager cached for the last
	/// request, then snapshots both own-score fields into myDataByType. The cache must still hold
	/// this type's response; GetRanking issues no new request before this call.
	/// </summary>
	private void _setRankData(int rankingType)
	{
		switch (rankingType)
		{
			// Time types add whole seconds and milliseconds: with no record the defaults give 99 +
			// 999/1000.0 = 99.999, while 12 and 345 give 12.345.
			case 1:
				//普段の値を格納
				myDataDouble = PlayerPrefs.GetInt(Constants.runningBestScoreSecKey, 99) + PlayerPrefs.GetInt(Constants.runningBestScoreMsecKey, 999) / 1000.0;
				rankDataDouble100m = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataDouble();
				break;
			case 2:
				//普段の値を格納
				myDataDouble = PlayerPrefs.GetFloat(Constants.jumpBestScoreKey, 0);
				rankDataDoubleLongJump = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataDouble();
				break;
			case 3:
				//普段の値を格納
				myDataInt = PlayerPrefs.GetInt(Constants.archeryBestScoreKey, 0);
				rankDataIntArchery = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataInt();
				break;
			case 4:
				//普段の値を格納
				myDataDouble = PlayerPrefs.GetFloat(Constants.javelinBestScoreKey, 0);
				rankDataDoubleJavelin = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataDouble();
				break;
			case 5:
				//普段の値を格納
				myDataInt = PlayerPrefs.GetInt(Constants.curlingBestScoreKey, 0);
				rankDataIntCurling = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataInt();
				break;
			case 6:
				//普段の値を格納
				myDataDouble = PlayerPrefs.GetFloat(Constants.trippleJumpBestScoreKey, 0);
				rankDataDoubleTrippleJump = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataDouble();
				break;
			case 7:
				//普段の値を格納
				myDataDouble = PlayerPrefs.GetFloat(Constants.hammerBestScoreKey, 0);
				rankDataDoubleHammer = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataDouble();
				break;
			// Same seconds-plus-milliseconds sum as type 1, also defaulting to 99.999.
			case 8:
				//普段の値を格納
				myDataDouble = PlayerPrefs.GetInt(Constants.hurdleBestScoreKey, 99) + PlayerPrefs.GetInt(Constants.hurdleBestMScoreKey, 999) / 1000.0;
				rankDataDoubleHurdle = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataDouble();
				break;
			case 9:
				//普段の値を格納
				myDataDouble = PlayerPrefs.GetFloat(Constants.poleVaultBestScoreKey, 0);
				rankDataDoublePoleVault = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataDouble();
				break;
			case 10:
				//普段の値を格納
				myDataInt = PlayerPrefs.GetInt(Constants.canoeBestScorePointKey, 0);
				rankDataIntCanoe = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataInt();
				break;
			case 11:
				//普段の値を格納
				myDataInt = PlayerPrefs.GetInt(Constants.shootingBestScoreKey, 0);
				rankDataIntShooting = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataInt();
				break;
			case 12:
				//普段の値を格納
				myDataInt = PlayerPrefs.GetInt(Constants.trampolineBestScoreKey, 0);
				rankDataIntTrampoline = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataInt();
				break;
			case 30:
				//普段の値を格納
				myDataInt = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
				rankDataIntThree = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataInt();
				break;
			case 50:
				//普段の値を格納
				myDataInt = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
				rankDataIntFive = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataInt();
				break;
			case 100:
				//普段の値を格納
				myDataInt = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
				rankDataIntAll = SingletonMonoBehaviour<RankingManager>.Instance.GetRankingFixedDataInt();
				break;
		}
		// Both fields are stored, so an int type's entry also carries whatever myDataDouble last
		// held.
		myDataByType[rankingType] = (myDataInt, myDataDouble);
	}

	/// <summary>
	/// Maps a type to its cache and picks the int or double renderer; a type outside the switch
	/// draws nothing.
	/// </summary>
	private void _displayRankingData(int rankingType)
	{
		switch (rankingType)
		{
			case 1:
				_setRankingCanvasForDouble(rankDataDouble100m);
				break;
			case 2:
				_setRankingCanvasForDouble(rankDataDoubleLongJump);
				break;
			case 3:
				_setRankingCanvasForInt(rankDataIntArchery);
				break;
			case 4:
				_setRankingCanvasForDouble(rankDataDoubleJavelin);
				break;
			case 5:
				_setRankingCanvasForInt(rankDataIntCurling);
				break;
			case 6:
				_setRankingCanvasForDouble(rankDataDoubleTrippleJump);
				break;
			case 7:
				_setRankingCanvasForDouble(rankDataDoubleHammer);
				break;
			case 8:
				_setRankingCanvasForDouble(rankDataDoubleHurdle);
				break;
			case 9:
				_setRankingCanvasForDouble(rankDataDoublePoleVault);
				break;
			case 10:
				_setRankingCanvasForInt(rankDataIntCanoe);
				break;
			case 11:
				_setRankingCanvasForInt(rankDataIntShooting);
				break;
			case 12:
				_setRankingCanvasForInt(rankDataIntTrampoline);
				break;
			case 30:
				_setRankingCanvasForInt(rankDataIntThree);
				break;
			case 50:
				_setRankingCanvasForInt(rankDataIntFive);
				break;
			case 100:
				_setRankingCanvasForInt(rankDataIntAll);
				break;
		}
	}

	/// <summary>
	/// Rebuilds the list from scratch: every pooled row is detached and the previous own row
	/// destroyed. Then one pooled row per entry is attached in enumeration order, numbered from 1.
	/// Rows show displayName (Key[1]), but the own-row match compares name (Key[0]) with the stored
	/// user name. The dictionary must hold at most 100 entries, the pool size, which matches the
	/// manager's 100-record fetch limit.
	/// </summary>
	private void _setRankingCanvasForInt(Dictionary<string[], int> rankDataInt)
	{
		bool containsOwn = false;
		int rank = 1;
		foreach (var row in itemList) row.SetParent(null, false);
		if (ownItem != null) Destroy(ownItem.gameObject);
		foreach (KeyValuePair<string[], int> pair in rankDataInt)
		{
			var item = itemList[rank - 1];

			item.SetParent(content.transform, false);

			// 順位
			var rankText = item.transform.Find("RankText").GetComponent<Text>();
			rankText.text = rank.ToString();

			// ユーザーの名前
			var nameText = item.transform.Find("NameText").GetComponent<Text>();
			nameText.text = pair.Key[1];

			// スコア
			var scoreText = item.transform.Find("ScoreText").GetComponent<Text>();
			scoreText.text = pair.Value.ToString();

			// 自分のときは目立つようにする
			if (pair.Key[0] == PlayerPrefs.GetString(Constants.userNameKey, null))
			{
				item.transform.Find("Image").GetComponent<Image>().color = Color.red;
				containsOwn = true;
			}
			else
			{
				// Pooled rows keep their color from earlier renders, so every non-matching row is
				// reset to black.
				item.transform.Find("Image").GetComponent<Image>().color = Color.black;
			}

			rank++;
		}

		// 自分のランキングがなかったときは別で表示
		if (!containsOwn)
		{
			// When the player is not in the list, a fresh prefab row is appended after the ranked
			// rows, with rank "-" and the own score restored for this type. It is kept in ownItem
			// so the next render can destroy it.
			var item = ownItem = Instantiate(prefab);
			item.SetParent(content.transform, false);

			// 順位
			var rankText = item.transform.Find("RankText").GetComponent<Text>();
			rankText.text = "-";

			// ユーザーの名前
			var nameText = item.transform.Find("NameText").GetComponent<Text>();
			nameText.text = PlayerPrefs.GetString(Constants.userNameKey, null);

			// スコア
			var scoreText = item.transform.Find("ScoreText").GetComponent<Text>();
			scoreText.text = myDataInt.ToString();

			// 色を目立たせる
			item.transform.Find("Image").GetComponent<Image>().color = Color.red;
		}
	}

	/// <summary>
	/// Same layout as the int renderer, but ranked scores arrive already formatted. Only the extra
	/// own row formats myDataDouble with the default ToString, so it can show a different number of
	/// decimals, e.g. 12.3 where ranked rows show 12.300.
	/// </summary>
	private void _setRankingCanvasForDouble(Dictionary<string[], string> rankDataDouble)
	{
		bool containsOwn = false;
		int rank = 1;
		foreach (var row in itemList) row.SetParent(null, false);
		if (ownItem != null) Destroy(ownItem.gameObject);
		foreach (KeyValuePair<string[], string> pair in rankDataDouble)
		{
			var item = itemList[rank - 1];

			item.SetParent(content.transform, false);

			// 順位
			var rankText = item.transform.Find("RankText").GetComponent<Text>();
			rankText.text = rank.ToString();

			// ユーザーの名前
			var nameText = item.transform.Find("NameText").GetComponent<Text>();
			nameText.text = pair.Key[1];

			// スコア
			var scoreText = item.transform.Find("ScoreText").GetComponent<Text>();
			scoreText.text = pair.Value;

			// 自分のときは目立つようにする
			if (pair.Key[0] == PlayerPrefs.GetString(Constants.userNameKey, null))
			{
				item.transform.Find("Image").GetComponent<Image>().color = Color.red;
				containsOwn = true;
			}
			else
			{
				item.transform.Find("Image").GetComponent<Image>().color = Color.black;
			}

			rank++;
		}

		// 自分のランキングがなかったときは別で表示
		if (!containsOwn)
		{
			var item = ownItem = Instantiate(prefab);
			item.SetParent(content.transform, false);

			// 順位
			var rankText = item.transform.Find("RankText").GetComponent<Text>();
			rankText.text = "-";

			// ユーザーの名前
			var nameText = item.transform.Find("NameText").GetComponent<Text>();
			nameText.text = PlayerPrefs.GetString(Constants.userNameKey, null);

			// スコア
			var scoreText = item.transform.Find("ScoreText").GetComponent<Text>();
			scoreText.text = myDataDouble.ToString();

			// 色を目立たせる
			item.transform.Find("Image").GetComponent<Image>().color = Color.red;
		}
	}

	public void OpenCompetitionSelectCanvas()
	{
		CompetitionSelectCanvas.gameObject.SetActive(true);
	}

	/// <summary>
	/// Renders only when the type's status is 99; otherwise it disables SelectButton, shows the
	/// loading view and hands off to CheckRankingStatus, which calls back here once the type
	/// completes. Before rendering it restores the own score captured for this type. A type not
	/// among the status keys throws KeyNotFoundException at the lookup.
	/// </summary>
	public void SelectCompetition(int type)
	{
		currentSelectType = type;

		Debug.Log("select competition : " + currentSelectType + " : " + rankingStatus[type]);
		// 対象のランキングが取れているか確認
		if (rankingStatus[type] != 99)
		{
			SelectButton.interactable = false;

			LoadingView.gameObject.SetActive(true);
			CompetitionSelectCanvas.gameObject.SetActive(false);

			StartCoroutine(CheckRankingStatus(type));

			return;
		}
		(myDataInt, myDataDouble) = myDataByType[type];

		switch (type)
		{
			case 1:
				rankingText.text = "100m";
				_setRankingCanvasForDouble(rankDataDouble100m);
				break;
			case 2:
				rankingText.text = "LongJump";
				_setRankingCanvasForDouble(rankDataDoubleLongJump);
				break;
			case 3:
				rankingText.text = "Archery";
				_setRankingCanvasForInt(rankDataIntArchery);
				break;
			case 4:
				rankingText.text = "Javelin";
				_setRankingCanvasForDouble(rankDataDoubleJavelin);
				break;
			case 5:
				rankingText.text = "Curling";
				_setRankingCanvasForInt(rankDataIntCurling);
				break;
			case 6:
				rankingText.text = "TrippleJump";
				_setRankingCanvasForDouble(rankDataDoubleTrippleJump);
				break;
			case 7:
				rankingText.text = "Hammer";
				_setRankingCanvasForDouble(rankDataDoubleHammer);
				break;
			case 8:
				rankingText.text = "Hurdle";
				_setRankingCanvasForDouble(rankDataDoubleHurdle);
				break;
			case 9:
				rankingText.text = "PoleVault";
				_setRankingCanvasForDouble(rankDataDoublePoleVault);
				break;
			case 10:
				rankingText.text = "Canoe";
				_setRankingCanvasForInt(rankDataIntCanoe);
				break;
			case 11:
				rankingText.text = "Shooting";
				_setRankingCanvasForInt(rankDataIntShooting);
				break;
			case 12:
				rankingText.text = "Trampoline";
				_setRankingCanvasForInt(rankDataIntTrampoline);
				break;
			case 30:
				rankingText.text = "3 Games";
				_setRankingCanvasForInt(rankDataIntThree);
				break;
			case 50:
				rankingText.text = "5 Games";
				_setRankingCanvasForInt(rankDataIntFive);
				break;
			case 100:
				rankingText.text = "All Games";
				_setRankingCanvasForInt(rankDataIntAll);
				break;
		}

		// スクロールバーの位置を初期化
		transform.Find("TotalScrollView").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;

		CompetitionSelectCanvas.gameObject.SetActive(false);
	}

	/// <summary>
	/// Polls every half second with no time limit. On 99 it removes the loading view, re-enables
	/// the button and re-enters SelectCompetition to render. On 2 it only removes the loading view,
	/// leaving the previous list in place. While the status is 0 or 9 it keeps waiting.
	/// </summary>
	private IEnumerator CheckRankingStatus(int type)
	{
		while (true)
		{
			Debug.Log("check ranking status : " + type + " : " + rankingStatus[type]);
			// ランキングのリクエスト終了を確認
			if (rankingStatus[type] == 99)
			{
				LoadingView.gameObject.SetActive(false);
				SelectButton.interactable = true;
				SelectCompetition(type);
				break;
			}
			if (rankingStatus[type] == 2)
			{
				LoadingView.gameObject.SetActive(false);
				SelectButton.interactable = true;
				break;
			}

			yield return new WaitForSeconds(0.5f);
		}
	}

	public void CloseCompetitionSelectCanvas()
	{
		CompetitionSelectCanvas.gameObject.SetActive(false);
	}

	// ランキングキャンバスを閉じる時に紐付ける関数
	public void CloseRankingCanvas()
	{
		// Destroying the object also stops the coroutines started on it.
		Destroy(this.gameObject);
	}
}
