/*
 * Runs a five-shot archery round. Start fills the score texts and plays a how-to-play panel; its
 * DOTween sequence finally shows the start button canvas. Gamestart starts the target and the
 * gauge sweep in FixedUpdate, and StartFlying freezes the gauge value and releases the arrow. Each
 * shot ends in ArrowHit, which the target sends with the arrow's vertical offset, or which this
 * object's own trigger calls for a miss. ArcheryTargetRestart, sent by the restart trigger,
 * prepares the next shot. After the fifth score, _finishGame saves best scores, computes the
 * reward and decathlon totals, and hands off to StageController as a pass or a fail.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArcheryGameController : MonoBehaviour {
	public ArcheryArrow arrowController;
	public ArcheryTarget archeryTarget;
	public ArcheryPlayerPosition player;
	public Slider guageSlider;
	public Button attackButton;
	public Canvas ButtonCanvas;
	// 半径 = 3.3 + 2.6 * guage
	public GameObject targetImage;
	public Text passPointText;
	public Text totalPointText;
	public Text bestPointText;
	public Text totalGamePointText;
	public Text totalBestGamePointText;
	public Text result1;
	public Text result2;
	public Text result3;
	public Text result4;
	public Text result5;
	public Text ArrowRemainText;

	/// <summary>
	/// isStart gates the gauge sweep. isMiss makes the current shot score zero and is cleared on
	/// each restart. isGuageUp keeps the sweep direction between the two ends.
	/// </summary>
	bool isStart = false;
	bool isMiss = false;
	bool isGuageUp = false;
	public Vector3 targetPosition;
	public Vector3 targetHitImagePosition;
	/// <summary>
	/// The x position of the hit marker, derived from the gauge value captured at release.
	/// </summary>
	float tateDistance = 0f;
	float hitGuageValue;
	int point;
	int totalPoint;
	/// <summary>
	/// The 1-based number of the current shot; the call to ArrowHit made while it is 5 ends the
	/// game.
	/// </summary>
	int playCount;

	int bestScore;
	bool isBestUpdate;
	/// <summary>
	/// The reward derived from the round total. It is added to the decathlon total and shown as the
	/// point string when the round is passed. In training mode it is never computed, so it stays 0.
	/// </summary>
	int resultPoint;
	bool isDecathlonBestUpdate;

	Sequence mySequence;
	public Canvas DescriptionCanvas;
	public Image DescriptionCompImage;
	public Text DescriptionText;
	public Image DescriptionWakuImage;
	public Text DescriptionHowToPlayText;
	public Image DescriptionImage;
	public Toggle DescriptionSkipToggle;

	void Start () {
		AllGameDifinition.setArcheryInfo();
		this._setPassPoint();
		this._setDefaultPoint();
		this._setTotalGamePoint();
		playCount = 1;

		this._moveCamera();
	}
		
	/// <summary>
	/// Sweeps the gauge at 2 units per second, so crossing from 0 to 1 takes half a second.
	/// Direction flips only when the value equals 1 or 0 exactly; in between, isGuageUp keeps the
	/// last direction.
	/// </summary>
	void FixedUpdate () {
		if(isStart){
			if(guageSlider.value == 1){
				isGuageUp = false;
				guageSlider.value -= Time.deltaTime * 2f;
			}else if(guageSlider.value == 0){
				isGuageUp = true;
				guageSlider.value += Time.deltaTime * 2f;
			}else{
				if(isGuageUp){
					guageSlider.value += Time.deltaTime * 2f;
				}else if(!isGuageUp){
					guageSlider.value -= Time.deltaTime * 2f;
				}
			}
		}
	}

	/// <summary>
	/// On the first run ever, the skip toggle is hidden and a PlayerPrefs flag is set; on later
	/// runs the toggle is shown. The description panel is then started and stays up until the
	/// sequence completes.
	/// </summary>
	private void _moveCamera(){

		var cameraObj = GameObject.Find("Main Camera");

		if(PlayerPrefs.GetInt(Constants.howToPlayShownRunning, 0) == 0){
			DescriptionSkipToggle.gameObject.SetActive(false);
			PlayerPrefs.SetInt(Constants.howToPlayShownRunning, 1);
		}else{
			DescriptionSkipToggle.gameObject.SetActive(true);
		}
		DescriptionCanvas.gameObject.SetActive(true);
		var describe = DescriptionCanvas.transform.Find("GameObject").GetComponent<ArcheryHowToPlay>();
		describe.StartHowToPlay();

		cameraObj.transform.position = new Vector3(0, 0, -10);
		mySequence = DOTween.Sequence();
		// The camera is moved to the position it already holds, so the sequence acts as an
		// 11-second timer (2 s interval plus the 9 s tween). On completion, every description
		// element shrinks over 1 second and the canvas is deactivated. The button canvas appears
		// at once, without waiting for the shrink.
		mySequence.AppendInterval(2f).Append(cameraObj.transform.DOMove(new Vector3(0, 0, -10), 9f)
			.OnComplete (() => {
				DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f);
				DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f);
				DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f);
				DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f);
				DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f);
				DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f)
					.OnComplete (() => {
						DescriptionCanvas.gameObject.SetActive(false);
					Debug.Log("on complete 2");
					});

				ButtonCanvas.gameObject.SetActive(true);
					
			})
		);
	}

	/// <summary>
	/// Performs the same shrink-and-hide steps as the sequence's completion callback, after a
	/// 5-second wait.
	/// </summary>
	private IEnumerator moveCameraToStart(){
		yield return new WaitForSeconds(5f);

		DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f);
		DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f);
		DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f);
		DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f);
		DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f);
		DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f,0.01f),1f)
		.OnComplete (() => {
			DescriptionCanvas.gameObject.SetActive(false);
			Debug.Log("on complete 2");
		});

		ButtonCanvas.gameObject.SetActive(true);
	}

	public void SkipDescription(){
		// Kill(false) stops the sequence without completing it, so the OnComplete shrink never
		// runs. That is why the panel is hidden and the buttons are shown directly here.
		mySequence.Kill(false);
		DescriptionCanvas.gameObject.SetActive(false);
		ButtonCanvas.gameObject.SetActive(true);
	}

	/// <summary>
	/// In a decathlon, shows the running total and the stored best for play lists of 3, 5 or 12
	/// events. Other list sizes show a best of 0. Outside a decathlon both texts are hidden.
	/// </summary>
	private void _setTotalGamePoint(){
		if(AllGameDifinition.isDecathlon){
			totalGamePointText.text = AllGameDifinition.totalPoint.ToString() + " P";

			int totalBestScore = 0;
			if(AllGameDifinition.playListCount == 3){
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
			}else if(AllGameDifinition.playListCount == 5){
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
			}else if(AllGameDifinition.playListCount == 12){
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
			}
			totalBestGamePointText.text = totalBestScore.ToString() + " P";
		}else{
			totalGamePointText.gameObject.SetActive(false);
			totalBestGamePointText.gameObject.SetActive(false);
		}
	}

	private void _setPassPoint(){
		passPointText.text = AllGameDifinition.passPoint.ToString();
		bestScore = this.LoadHighScore(Constants.archeryBestScoreKey);
		bestPointText.text = bestScore.ToString();
	}

	private void _setDefaultPoint(){
		ButtonCanvas.gameObject.SetActive(false);
		totalPointText.text = "-";
		result1.text = "-";
		result2.text = "-";
		result3.text = "-";
		result4.text = "-";
		result5.text = "-";
	}
		
	/// <summary>
	/// Stops the sweep first so the captured gauge value cannot change, and disables the button
	/// until ArcheryTargetRestart re-enables it.
	/// </summary>
	public void StartFlying(){
		isStart = false;
		attackButton.interactable = false;
		arrowController.SetArrowStatus(2);
		this.hitGuageValue = guageSlider.value;
		player.ThrowArchery();
	}

	/// <summary>
	/// distance is the arrow's y minus the target's y, or 0 on a miss. The gauge bonus is decided
	/// before the miss check, but a miss still scores 0.
	/// </summary>
	public void ArrowHit(float distance){

		int pointOmake = 0;
		if( hitGuageValue > 0.48f && hitGuageValue < 0.52f ){
			pointOmake = 50;
		}

		// For example, a gauge of 0.5 gives x = 3.3 + 1.3 = 4.6.
		this.tateDistance = 3.3f + 2.6f * hitGuageValue;

		var hitImage = (GameObject)Resources.Load("Archery/arrowHitImage");
		Debug.Log("playCount : " + playCount);
		Debug.Log("targetPosition : " + targetPosition);
		Debug.Log("distance : " + distance);
		Debug.Log("hitGuageValue : " + hitGuageValue);
		Debug.Log("hitGuageValue : " + System.Math.Abs(0.5f - hitGuageValue));

		if(!isMiss){
			// The marker's y uses the target position recorded at Gamestart plus the offset, not
			// the target's current position.
			this.targetHitImagePosition = new Vector3(tateDistance, targetPosition.y + distance, 0f);
			Instantiate(hitImage, targetHitImagePosition, transform.rotation);
			Debug.Log("Point calc. Guage : " +  tateDistance + " Position : " + distance);
			Debug.Log("x : " + (( 1 - System.Math.Abs(0.5f - hitGuageValue)) * 500));
			Debug.Log("y : " + ((1 - Mathf.Abs(distance)) * 500));
			// Each half is worth up to 500. With gauge 0.5 and distance 0.2: 500 + 400 = 900, plus
			// the 50 bonus gives 950. With gauge 0 and distance 0: 250 + 500 = 750. If |distance|
			// exceeds 1, the second term becomes negative.
			float calculatedPoint = (( 1 - System.Math.Abs(0.5f - hitGuageValue)) * 500) + ((1 - Mathf.Abs(distance)) * 500);
			this.point =  (int)System.Math.Truncate(calculatedPoint);
			this.point += pointOmake;
		}else{
			this.point = 0;
		}
		totalPoint = totalPoint + point;
		totalPointText.text = totalPoint.ToString();

		// Writes the score into the slot for this shot. Shot 5 also stops the target and the arrow
		// before finishing.
		switch(playCount){
		case 1:
			result1.text = point.ToString();
			break;
		case 2:
			result2.text = point.ToString();
			break;
		case 3:
			result3.text = point.ToString();
			break;
		case 4:
			result4.text = point.ToString();
			break;
		case 5:
			result5.text = point.ToString();
			isStart = false;
			this.arrowController.SetArrowStatus(5);
			this.archeryTarget.GameEnd();
			this._finishGame();
			break;
		}

	}

	/// <summary>
	/// Records the target's position for placing hit markers and resets the shot count to 1.
	/// </summary>
	public void Gamestart(){
		isStart = true;
		this.targetPosition = targetImage.transform.position;
		playCount = 1;
		ArrowRemainText.text = "5";
		this.archeryTarget.GameStart();
		this.arrowController.SetArrowStatus(1);
		this.ButtonCanvas.gameObject.SetActive(false);
	}

	/// <summary>
	/// The remaining-arrows text uses playCount before it is incremented. After shot 1 it shows 4
	/// and playCount becomes 2; after shot 4 it shows 1 and playCount becomes 5.
	/// </summary>
	public void ArcheryTargetRestart(){
		isStart = true;
		isMiss = false;
		this.archeryTarget.ReStart();
		this.arrowController.SetArrowStatus(1);
		ArrowRemainText.text = (5 - playCount).ToString();
		playCount++;
		this.attackButton.interactable = true;
	}		

	/// <summary>
	/// Best-score saving, the reward and ranking updates run only outside training mode. The pass
	/// check always runs: a total equal to the pass point counts as a pass.
	/// </summary>
	private void _finishGame(){
		
		if(!AllGameDifinition.trainingFlag){
			_setBestScore();
			_judgeTotalGamePoint(totalPoint);
		}

		if(AllGameDifinition.passPoint <= totalPoint){
		
			SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypeArchery);
			AllGameDifinition.passString = AllGameDifinition.passPoint.ToString();
			AllGameDifinition.resultString = totalPoint.ToString();
			AllGameDifinition.pointString = resultPoint.ToString() + " P";
			GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 8f, false);
		}else{
			GetComponent<StageController>().GameOver(AllGameDifinition.playList[0], 8f);
		}

	}

	/// <summary>
	/// Only sets isBestUpdate, which _judgeTotalGamePoint reads afterward, so this must run first.
	/// </summary>
	private void _setBestScore(){
		if (bestScore < totalPoint) {
			isBestUpdate = true;
			SaveHighScore (Constants.archeryBestScoreKey, totalPoint);
		}
	}

	/// <summary>
	/// The difficulty bonus is 300, 500 or 800 for difficulties 0, 1 and 2, and 0 otherwise.
	/// </summary>
	private void _judgeTotalGamePoint(int totalPoint){
		
		int difficultyPoint = 0;

		if (AllGameDifinition.difficulty == 0) {
			difficultyPoint = 300;
		} else if (AllGameDifinition.difficulty == 1) {
			difficultyPoint = 500;
		} else if (AllGameDifinition.difficulty == 2) {
			difficultyPoint = 800;
		}

		// Totals below 4500 get the difficulty bonus plus 1% of the margin over the pass point.
		// Higher totals get only 2% of the margin. With difficulty 1 and pass 3000: a total of
		// 4000 gives 500 + 10 = 510, and 4600 gives 32. A total below the pass point makes the
		// margin negative: 2000 gives 500 - 10 = 490.
		if(totalPoint < 4500){
			this.resultPoint = difficultyPoint + (int)((totalPoint - AllGameDifinition.passPoint) * 0.01f);
		}else{
			this.resultPoint = (int)((totalPoint - AllGameDifinition.passPoint) * 0.02f);
		}

		if(AllGameDifinition.isDecathlon){
			this._setDecathlonTotalPoint();
		}

		SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(totalPoint);
		// The user name defaults to null, so ranking data is sent only when a name is stored. With
		// both best flags set, both scores are sent; with only the archery best, the second score
		// is 0.
		var userName = PlayerPrefs.GetString(Constants.userNameKey, null);
		if (this.isBestUpdate && this.isDecathlonBestUpdate) {
			if (userName != null) {
				Debug.Log ("ranking send double");
				SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, totalPoint, AllGameDifinition.totalPoint );
			}
		} else if (this.isBestUpdate) {
			if (userName != null) {
				Debug.Log ("ranking send single");
				SingletonMonoBehaviour<RankingManager>.Instance.setRankingData (userName, AllGameDifinition.rankingKeyName, totalPoint, 0f);
			}
		} else if (this.isDecathlonBestUpdate) {
		}
	}

	/// <summary>
	/// Adds this event's reward to the shared decathlon total, then moves playListCurrentNum
	/// forward.
	/// </summary>
	private void _setDecathlonTotalPoint(){
		
		AllGameDifinition.totalPoint = AllGameDifinition.totalPoint + this.resultPoint;		
		this.totalGamePointText.text = AllGameDifinition.totalPoint.ToString () + " P";

		int maxPlayListNo = AllGameDifinition.playListCount;
		Debug.Log ("_setDecathlonTotalPoint " + AllGameDifinition.playListCurrentNum);
		Debug.Log ("_setDecathlonTotalPoint " + maxPlayListNo);
		Debug.Log ("_setDecathlonTotalPoint " + AllGameDifinition.playList[0]);

		// The best-score check happens only on the last event, when the current number equals the
		// list size. Lists of 3, 5 and 12 events each keep their own best. For other sizes the
		// total is compared against 0 and nothing is stored.
		if(AllGameDifinition.playListCurrentNum == maxPlayListNo){
			
			int totalBestScore = 0;
			if(maxPlayListNo == 3){
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
			}else if(maxPlayListNo == 5){
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
			}else if(maxPlayListNo == 12){
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
			}

			if (AllGameDifinition.totalPoint > totalBestScore) {
				this.isDecathlonBestUpdate = true;
				if(maxPlayListNo == 3){
					PlayerPrefs.SetInt(Constants.decathlonThreeBestScoreKey, AllGameDifinition.totalPoint);
				}else if(maxPlayListNo == 5){
					PlayerPrefs.SetInt(Constants.decathlonFiveBestScoreKey, AllGameDifinition.totalPoint);
				}else if(maxPlayListNo == 12){
					PlayerPrefs.SetInt(Constants.decathlonAllBestScoreKey, AllGameDifinition.totalPoint);
				}
			}
		}

		AllGameDifinition.playListCurrentNum++;
	}
		
	/// <summary>
	/// PlayerPrefs.Save writes the score to disk right away instead of waiting for the application
	/// to quit.
	/// </summary>
	private void SaveHighScore(string key,int score){
		Debug.Log ("Save : key : " + key + "  score : " + score);
		PlayerPrefs.SetInt(key,score);
		PlayerPrefs.Save ();
	}

	private int LoadHighScore(string key){
		return PlayerPrefs.GetInt(key, 0);
	}

	/// <summary>
	/// An object tagged Player entering this object's trigger counts as a missed shot, scored
	/// through ArrowHit with distance 0.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other){
		if (other.tag != "Player") {
			return;
		}
		isMiss = true;
		this.tateDistance = 0f;
		ArrowHit(0f);
	}
}
