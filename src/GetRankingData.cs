/*
 * Fetches an online leaderboard from RankingManager for an event or a decathlon total and fills
 * this object with one row per entry. GetRanking picks the board by type code and reads the
 * player's own best from PlayerPrefs. It then polls HasRankData every second: 1 builds the rows
 * and hides the loading view, and 2 shows the error view and removes the ranking canvas two
 * seconds later. The player's own row is tinted, and if they aren't on the board an extra unranked
 * row with their best is added. GetRankingForMenu fetches the same boards without building rows,
 * so callers poll GetRankDataStatus and read the dictionaries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetRankingData : MonoBehaviour
{
    /// <summary>
    /// Destroyed two seconds after a fetch error.
    /// </summary>
    public Canvas RankingCanvas;
    public GameObject loadingView;
    public GameObject errorView;
    /// <summary>
    /// Row template; each instance needs children named RankText, NameText, ScoreText and Image,
    /// which are looked up by name.
    /// </summary>
    public RectTransform prefab;
    
    /// <summary>
    /// Uses the same codes as CommonRankingCanvasController.SetRankingType: 1 to 12 for events and
    /// 30, 50 and 100 for decathlon totals.
    /// </summary>
    private int RankingType;

    /// <summary>
    /// The player's own best, used only for the extra row shown when they aren't on the board. The
    /// int or the double is used, depending on the board's score type.
    /// </summary>
    private int myDataInt;
    private double myDataDouble;

    /// <summary>
    /// 0 while waiting, 1 once data has arrived and 2 on error; only the menu path sets 1 or 2.
    /// </summary>
    private int rankDataStatus = 0;
    /// <summary>
    /// Keys are string arrays: element 0 is compared with the stored user name and element 1 is
    /// shown as the name.
    /// </summary>
    private Dictionary<string[], int> rankDataInt = new Dictionary<string[], int>();
    /// <summary>
    /// Values are ready-made strings and are shown exactly as returned.
    /// </summary>
    private Dictionary<string[], string> rankDataDouble = new Dictionary<string[], string>();

    public void GetRanking(int type) {
        RankingType = type;
        rankDataStatus = 0;
        loadingView.SetActive(true);
        bool isInt = false;
        // Each case picks a board, its own best and its score type. The running and hurdle boards
        // pass false and 1 to getRankingScoreDouble, and the other decimal boards pass true and 2.
        // An unknown type leaves the previous dictionaries and bests in place.
        switch (RankingType) {
            case 1:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("runScore", false, 1);
                // Adds stored seconds to milliseconds over 1000: for example, 10 and 523 give
                // 10.523. With nothing stored, the defaults give 99 + 0.999 = 99.999.
                myDataDouble = PlayerPrefs.GetInt(Constants.runningBestScoreSecKey, 99) + PlayerPrefs.GetInt(Constants.runningBestScoreMsecKey, 999) / 1000.0;
                isInt = false;
                break;
            case 2:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("jumpScore", true, 2);
                myDataDouble = PlayerPrefs.GetFloat(Constants.jumpBestScoreKey, 0);
                isInt = false;
                break;
            case 3:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("archeryScore", true);
                myDataInt = PlayerPrefs.GetInt(Constants.archeryBestScoreKey, 0);
                isInt = true;
                break;
            case 4:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("javelinScore", true, 2);
                myDataDouble = PlayerPrefs.GetFloat(Constants.javelinBestScoreKey, 0);
                isInt = false;
                break;
            case 5:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("curlingScore", true);
                myDataInt = PlayerPrefs.GetInt(Constants.curlingBestScoreKey, 0);
                isInt = true;
                break;
            case 6:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("trippleJumpScore", true, 2);
                myDataDouble = PlayerPrefs.GetFloat(Constants.trippleJumpBestScoreKey, 0);
                isInt = false;
                break;
            case 7:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("hammerScore", true, 2);
                myDataDouble = PlayerPrefs.GetFloat(Constants.hammerBestScoreKey, 0);
                isInt = false;
                break;
            case 8:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("hurdleScore", false, 1);
                // Uses the same seconds-plus-milliseconds sum as the 100 m case, defaulting to
                // 99.999.
                myDataDouble = PlayerPrefs.GetInt(Constants.hurdleBestScoreKey, 99) + PlayerPrefs.GetInt(Constants.hurdleBestMScoreKey, 999) / 1000.0;
                isInt = false;
                break;
            case 9:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("highJumpScore", true, 2);
                myDataDouble = PlayerPrefs.GetFloat(Constants.poleVaultBestScoreKey, 0);
                isInt = false;
                break;
            case 10:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("canoeScore", true);
                myDataInt = PlayerPrefs.GetInt(Constants.canoeBestScorePointKey, 0);
                isInt = true;
                break;
            case 11:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("shootingScore", true);
                myDataInt = PlayerPrefs.GetInt(Constants.shootingBestScoreKey, 0);
                isInt = true;
                break;
            case 12:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("trampolineScore", true);
                myDataInt = PlayerPrefs.GetInt(Constants.trampolineBestScoreKey, 0);
                isInt = true;
                break;
            case 30:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("totalThreeScore", true);
                myDataInt = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
                isInt = true;
                break;
            case 50:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("totalFiveScore", true);
                myDataInt = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
                isInt = true;
                break;
            case 100:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("totalScore", true);
                myDataInt = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
                isInt = true;
                break;
        }

        // The score type chosen above decides which dictionary the rows are built from.
        StartCoroutine(waitRankingData(isInt));
    }

    private IEnumerator waitRankingData(bool isInt) {
        // Checks once per second, so rows appear at least one second after the request.
        while (rankDataStatus == 0)
        {
            yield return new WaitForSeconds(1f);
            // Readiness is asked of RankingManager, not of the returned dictionaries, so those are
            // read only after it reports 1.
            if (SingletonMonoBehaviour<RankingManager>.Instance.HasRankData() == 1)
            {
                _setRankingData(isInt);
                loadingView.SetActive(false);
                // Stops the wait after the rows have been built once.
                break;
            }
            else if (SingletonMonoBehaviour<RankingManager>.Instance.HasRankData() == 2)
            {
                loadingView.SetActive(false);
                errorView.SetActive(true);
                StartCoroutine(GoBackMenu());
            }
        }
    }

    private IEnumerator GoBackMenu()
    {
        yield return new WaitForSeconds(2f);
        // Unity's bool test on an object is false for a destroyed or unassigned canvas, so a
        // repeated call does nothing.
        if (RankingCanvas)
        {
            Destroy(RankingCanvas.gameObject);
        }
    }

    private void _setRankingData(bool isInt) {
        bool isSelfRank = false;
        // The rank shown is the entry's position in the dictionary's enumeration, starting at 1.
        int rank = 1;
        if (isInt) {
            foreach (var member in rankDataInt)
            {
                RectTransform rowData = GameObject.Instantiate(prefab);
                // Passing false keeps the template's local layout under this transform instead of
                // its world position.
                rowData.SetParent(this.transform, false);
                Text rankText = rowData.transform.Find("RankText").GetComponent<Text>();
                rankText.text = rank.ToString();
                Text nameText = rowData.transform.Find("NameText").GetComponent<Text>();
                nameText.text = member.Key[1];
                Text scoreText = rowData.transform.Find("ScoreText").GetComponent<Text>();
                scoreText.text = member.Value.ToString();
                // Rows are matched by the stored user name, while the fallback row below shows the
                // display name.
                if (member.Key[0] == PlayerPrefs.GetString(Constants.userNameKey, null))
                {
                    // Marks the player's own row with the same red tint as the fallback row.
                    rowData.transform.Find("Image").GetComponent<Image>().color = new Color(255, 0, 0);
                    isSelfRank = true;
                    // Being first on any board sets the ranking-top mission flag.
                    if (rank == 1)
                    {
                        _renewCompleteData();
                    }
                }
                rank++;
            }
        }
        else {
            // Mirrors the int branch, but writes each value string unchanged.
            foreach (var member in rankDataDouble)
            {
                RectTransform rowData = GameObject.Instantiate(prefab);
                rowData.SetParent(this.transform, false);
                Text rankText = rowData.transform.Find("RankText").GetComponent<Text>();
                rankText.text = rank.ToString();
                Text nameText = rowData.transform.Find("NameText").GetComponent<Text>();
                nameText.text = member.Key[1];
                Text scoreText = rowData.transform.Find("ScoreText").GetComponent<Text>();
                scoreText.text = member.Value;
                if (member.Key[0] == PlayerPrefs.GetString(Constants.userNameKey, null))
                {
                    rowData.transform.Find("Image").GetComponent<Image>().color = new Color(255, 0, 0);
                    isSelfRank = true;
                    if (rank == 1)
                    {
                        _renewCompleteData();
                    }
                }
                rank++;
            }            
        }

        // If no entry matched, one more row with rank "-" and the player's local best is added
        // after the ranked rows.
        if (!isSelfRank) {
            RectTransform rowData = GameObject.Instantiate(prefab);
            rowData.SetParent(this.transform, false);
            Text rankText = rowData.transform.Find("RankText").GetComponent<Text>();
            rankText.text = "-";
            Text nameText = rowData.transform.Find("NameText").GetComponent<Text>();
            nameText.text = PlayerPrefs.GetString(Constants.userDisplayNameKey, null);
            Text scoreText = rowData.transform.Find("ScoreText").GetComponent<Text>();
            // Decimal bests use default double formatting, so 10.523 shows as 10.523 with no fixed
            // digit count.
            scoreText.text = isInt ? myDataInt.ToString() : myDataDouble.ToString();
            rowData.transform.Find("Image").GetComponent<Image>().color = new Color(255, 0, 0);
        }
    }

    private void _renewCompleteData()
    {
        // Written only when not already 1, so later first places don't write it again.
        if (PlayerPrefs.GetInt(Constants.missionRankingTop, 0) != 1)
        {
            PlayerPrefs.SetInt(Constants.missionRankingTop, 1);
        }
    }

    public void GetRankingForMenu(int type)
    {
        // Unlike GetRanking, this shows no loading view and builds no rows; only case 1 still
        // reads a personal best.
        RankingType = type;
        rankDataStatus = 0;
        bool isInt = false;
        switch (RankingType)
        {
            case 1:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("runScore", false, 1);
                myDataDouble = PlayerPrefs.GetInt(Constants.runningBestScoreSecKey, 99) + PlayerPrefs.GetInt(Constants.runningBestScoreMsecKey, 999) / 1000.0;
                isInt = false;
                break;
            case 2:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("jumpScore", true, 2);
                isInt = false;
                break;
            case 3:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("archeryScore", true);
                isInt = true;
                break;
            case 4:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("javelinScore", true, 2);
                isInt = false;
                break;
            case 5:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("curlingScore", true);
                isInt = true;
                break;
            case 6:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("trippleJumpScore", true, 2);
                isInt = false;
                break;
            case 7:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("hammerScore", true, 2);
                isInt = false;
                break;
            case 8:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("hurdleScore", false, 1);
                isInt = false;
                break;
            case 9:
                rankDataDouble = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreDouble("highJumpScore", true, 2);
                isInt = false;
                break;
            case 10:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("canoeScore", true);
                isInt = true;
                break;
            case 11:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("shootingScore", true);
                isInt = true;
                break;
            case 12:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("trampolineScore", true);
                isInt = true;
                break;
            case 30:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("totalThreeScore", true);
                isInt = true;
                break;
            case 50:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("totalFiveScore", true);
                isInt = true;
                break;
            case 100:
                rankDataInt = SingletonMonoBehaviour<RankingManager>.Instance.getRankingScoreInt("totalScore", true);
                isInt = true;
                break;
        }

        StartCoroutine(waitRankingDataForMenu(isInt));
    }


    /// <summary>
    /// Polls twice a second and stores 1 or 2 in rankDataStatus for GetRankDataStatus, then stops;
    /// it waits with no time limit.
    /// </summary>
    private IEnumerator waitRankingDataForMenu(bool isInt)
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (SingletonMonoBehaviour<RankingManager>.Instance.HasRankData() == 1)
            {
                rankDataStatus = 1;
                break;
            }
            else if (SingletonMonoBehaviour<RankingManager>.Instance.HasRankData() == 2)
            {
                rankDataStatus = 2;
                break;
            }
        }
    }

    /// <summary>
    /// Stays 0 until waitRankingDataForMenu sees a result; both fetch methods reset it to 0.
    /// </summary>
    public int GetRankDataStatus() {
        return rankDataStatus;
    }

    /// <summary>
    /// Returns the dictionary held here rather than a copy, so a caller's changes affect later
    /// reads.
    /// </summary>
    public Dictionary<string[], int> GetRankDataInt() {
        return rankDataInt;
    }

    public  Dictionary<string[], string> GetRankDataDouble() {
        return rankDataDouble;
    }
}
