/*
 * Reads and writes leaderboard records in the NCMB "highScore" data store. The two fetch methods
 * query one score field, capped at 100 results and ordered by that field, and fill a dictionary in
 * the query callback. They set a shared status to 0 when starting and to 1 or 2 when the callback
 * reports success or failure; HasRankData exposes it, and the GetRankingFixed getters return the
 * cached result. The write methods look up the player's record by name, then update it or create a
 * new one; setRankingName also reports through the shared status.
 */
using System;
using System.Collections.Generic;
using NCMB;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;
using System.Linq;


public class RankingManager : SingletonMonoBehaviour<RankingManager> 
{   
	/// <summary>
	/// Shared by setRankingData and setRankingName whenever they create a record, so both write
	/// into this one object.
	/// </summary>
	NCMBObject cloudObj = new NCMBObject("highScore");
	/// <summary>
	/// Added to totalScore in setRankingList and incremented per new record, so each record created
	/// by this instance gets a different total.
	/// </summary>
	int entryNumber = 1;
	/// <summary>
	/// 0 while a fetch or a name save runs, 1 on success, 2 on failure.
	/// </summary>
	int rankDataStatus = 0;

	private Dictionary<string[], string> RankingDoubleDictionary;
	private Dictionary<string[], int> RankingIntDictionary;

	/// <summary>
	/// Returns the dictionary that the query callback fills, and the callback may run after this
	/// returns, so callers should wait for HasRankData to read 1. RankingIntDictionary is replaced
	/// with an empty dictionary before the query, so GetRankingFixedDataInt returns an empty list
	/// until success and stays empty after a failure.
	/// </summary>
	public Dictionary<string[], int> getRankingScoreInt(string keyName, bool isDesc)
	{
		//ランキング用のデータストアから「0」以上のkeyNameを持っているNCMBObjectを取得する(必要なデータのみ取得する)
		rankDataStatus = 0;

		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("highScore");
		// Only records with a score of 0 or more are matched.
		query.WhereGreaterThanOrEqualTo(keyName,0);
		RankingIntDictionary = new Dictionary<string[], int>();

		// 最大100件取得
		query.Limit = 100;

		//取得している配列を改めて降順(ascなら昇順)に並び変える
		if(isDesc){
			query.OrderByDescending(keyName);
		} else {
			query.OrderByAscending(keyName);
		}

		Dictionary<string[], int> rankingData = new Dictionary<string[], int>();
		//検索を実行
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e == null) {
				//検索成功時の処理
				for (int i=0; i<objList.Count; i++) 
				{
					string[] NameForKey = new string[2];

					NameForKey[0] = Convert.ToString(objList[i]["name"]);
					NameForKey[1] = Convert.ToString(objList[i]["displayName"]);
					// Each key is a new array compared by reference, so two records with the same
					// name and displayName both stay in the list.
					rankingData.Add(NameForKey, Convert.ToInt32(objList[i][keyName]));
				}

				RankingIntDictionary = rankingData;
				rankDataStatus = 1;
			} else {
				//検索失敗時の処理
				rankDataStatus = 2;
			}
		});
		return rankingData;
	}

	/// <summary>
	/// Works like getRankingScoreInt but turns each score into a string with three decimals; type 2
	/// uses "m" as the separator instead of a point. Example: 7.4567 rounds to 7.457 and becomes
	/// "7m457" for type 2, "7.457" otherwise.
	/// </summary>
	public Dictionary<string[], string> getRankingScoreDouble(string keyName, bool isDesc, int type)
	{
		//ランキング用のデータストアから「0」以上のkeyNameを持っているNCMBObjectを取得する(必要なデータのみ取得する)
		Debug.Log("singleton start");
		rankDataStatus = 0;

		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("highScore");
		RankingDoubleDictionary = new Dictionary<string[], string>();
		query.WhereGreaterThanOrEqualTo(keyName,0);

		// 最大100件取得
		query.Limit = 100;
		if(isDesc){
			query.OrderByDescending(keyName);
		} else {
			query.OrderByAscending(keyName);
		}
		Dictionary<string[], string> rankingData = new Dictionary<string[], string>();

		//検索を実行
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e == null) {
				//検索成功時の処理
				for (int i=0; i<objList.Count; i++) 
				{
					// keyNameを持たないデータは取得しない
					if(!objList[i].ContainsKey(keyName)){
						continue;
					}

					string[] NameForKey = new string[2];

					NameForKey[0] = Convert.ToString(objList[i]["name"]);
					NameForKey[1] = Convert.ToString(objList[i]["displayName"]);
					// Rounding to three places first keeps the fraction printed with "0.000" in
					// line with the rounded value; Substring(2,3) drops the leading "0." to keep
					// the three digits.
					double score = Math.Round(Convert.ToDouble(objList[i][keyName]), 3, MidpointRounding.AwayFromZero);
					if(type == 2){
						rankingData.Add(NameForKey, Convert.ToString(Math.Truncate(score)) + "m" + (score % 1).ToString("0.000").Substring(2,3));
					} else {
						rankingData.Add(NameForKey, Convert.ToString(Math.Truncate(score)) + "." + (score % 1).ToString("0.000").Substring(2,3));
					}
				}

				// The cache receives a copy, unlike the int version, so it is a separate
				// dictionary from the one returned.
				RankingDoubleDictionary = new Dictionary<string[], string>(rankingData);
				rankDataStatus = 1;
			} else {
				//検索失敗時の処理
				rankDataStatus = 2;
			}
		});
		return rankingData;
	}

	/// <summary>
	/// Finds the record by name, writes the four level values from PlayerPrefs (default 1) plus the
	/// given score, and creates the record if none exists. The score is written only when point
	/// &gt; 0 and replaces any stored value without comparison. A non-zero totalPoint goes to the
	/// 3-, 5- or all-game key for a playListCount of 3, 5 or 12; any other count writes no total. A
	/// failed lookup writes nothing and leaves rankDataStatus unchanged.
	/// </summary>
	public void setRankingData(string name, string keyName, float point, float totalPoint = 0.0f)
	{
		
		//ランキング用のデータストアから用途なしのKeyのみのNCMBObjectを取得する(必要なデータのみ取得する)
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("highScore");
		Debug.Log("set ranking data : " + keyName + " : " + point + " : " + totalPoint);
		query.WhereEqualTo("name", name);

		//検索を実行
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e == null) {
				//検索成功時の処理
				Debug.Log("no exception");
				if(objList.Count == 0){
					// 新規データをクラウドに保存			
					cloudObj["name"] = name;
					cloudObj["displayName"] = PlayerPrefs.GetString (Constants.userDisplayNameKey, string.Empty);
					cloudObj["RunLevel"] = PlayerPrefs.GetInt (Constants.speedLevelKey, 1);
					cloudObj["JumpLevel"] = PlayerPrefs.GetInt (Constants.jumpLevelKey, 1);
					cloudObj["PowerLevel"] = PlayerPrefs.GetInt (Constants.powerLevelKey, 1);
          			cloudObj["SpiritLevel"] = PlayerPrefs.GetInt (Constants.spiritLevelKey, 1);
					if( point > 0 ) {
						cloudObj[keyName] = point;
					}

					if(totalPoint != 0.0f){
						if(AllGameDifinition.playListCount == 3){
							cloudObj[Constants.rankingScoreKey3Decathlon] = totalPoint;
						} else if(AllGameDifinition.playListCount == 5){
							cloudObj[Constants.rankingScoreKey5Decathlon] = totalPoint;
						} else if(AllGameDifinition.playListCount == 12) {
							cloudObj[Constants.rankingScoreKeyAllDecathlon] = totalPoint;
						}
					}

					cloudObj.SaveAsync();
				} else {
					//検索データ取得成功時の処理
					// クラウドに保存したobjListのNCMBObjectを呼び出す

					//取得したオブジェクトに値を代入
					objList[0]["RunLevel"] = PlayerPrefs.GetInt (Constants.speedLevelKey, 1);
					objList[0]["JumpLevel"] = PlayerPrefs.GetInt (Constants.jumpLevelKey, 1);
					objList[0]["PowerLevel"] = PlayerPrefs.GetInt (Constants.powerLevelKey, 1);
					objList[0]["SpiritLevel"] = PlayerPrefs.GetInt (Constants.spiritLevelKey, 1);

					if( point > 0 ) {
						objList[0][keyName] = point;
					}

					if(totalPoint != 0.0f){
						if(AllGameDifinition.playListCount == 3){
							objList[0][Constants.rankingScoreKey3Decathlon] = totalPoint;
						} else if(AllGameDifinition.playListCount == 5){
							objList[0][Constants.rankingScoreKey5Decathlon] = totalPoint;
						} else if(AllGameDifinition.playListCount == 12) {
							objList[0][Constants.rankingScoreKeyAllDecathlon] = totalPoint;
						}
					}

					//上記で代入した値をクラウドに保存
					objList[0].SaveAsync();
				}
			}
		});
	}

	/// <summary>
	/// Sets displayName on the record with this name, or creates one through the shared cloudObj.
	/// It reports the save result in rankDataStatus, and sets 2 when the lookup itself fails.
	/// </summary>
	public void setRankingName(string name, string displayName)
	{
		rankDataStatus = 0;

		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("highScore");
		query.WhereEqualTo("name", name);
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e == null) {
				//検索成功時の処理
				Debug.Log("no exception" + objList);
				if(objList.Count > 0){
					objList[0]["displayName"] = displayName;
					objList[0].SaveAsync((NCMBException e2) => {
						if (e2 != null) {
							//保存に失敗した場合の処理
							rankDataStatus = 2;
						} else {
							//保存に成功した場合の処理
							rankDataStatus = 1;
						}
					});
				} else {
					cloudObj["name"] = name;
					cloudObj["displayName"] = displayName;
					cloudObj.SaveAsync((NCMBException e3) => {
						if (e3 != null) {
							//保存に失敗した場合の処理
							rankDataStatus = 2;
						} else {
							//保存に成功した場合の処理
							rankDataStatus = 1;
						}
					});
				}
			} else {
				//検索失敗時の処理
				rankDataStatus = 2;
			}
		});
	}

	/// <summary>
	/// Polled by callers waiting on a fetch or a name save.
	/// </summary>
	public int HasRankData(){
		return rankDataStatus;
	}

	public Dictionary<string[], int> GetRankingFixedDataInt()
	{
		return RankingIntDictionary;
	}

	public Dictionary<string[], string> GetRankingFixedDataDouble()
	{
		return RankingDoubleDictionary;
	}

	/// <summary>
	/// Creates a record only when none has this name, copying every key/point pair; an existing
	/// record is left unchanged. With the default totalPoint of 100 and a fresh instance, the first
	/// record gets totalScore 101 and the next 102; a totalPoint of 0 writes no totalScore.
	/// </summary>
	public void setRankingList(string name, Dictionary<string, float> keyPointDictionary, float totalPoint = 100.0f)
	{
		//ランキング用のデータストアから用途なしのKeyのみのNCMBObjectを取得する(必要なデータのみ取得する)
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("highScore");
		// Local object, so records made here do not share the cloudObj field.
		NCMBObject cloudObj = new NCMBObject("highScore");
		query.WhereEqualTo("name", name);

		//検索を実行
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e == null) {
				//検索成功時の処理
				Debug.Log("no exception");
				if(objList.Count == 0){
					Debug.Log("name : " + name);
					// 新規データをクラウドに保存			
					cloudObj["name"] = name;

					foreach (KeyValuePair<string, float> pair in keyPointDictionary)
					{
						cloudObj[pair.Key] = pair.Value;
					}

					if(totalPoint != 0.0f){
						totalPoint += entryNumber;
						entryNumber++;
						cloudObj["totalScore"] = totalPoint;
					}

					cloudObj.SaveAsync();
				} else {
					//検索データ取得成功時の処理
					Debug.Log("already exists");
				}
			}
		});
	}
}
