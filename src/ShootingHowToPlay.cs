/*
 * Runs a scripted tutorial in which a finger image drags the aiming reticle around the screen and
 * then shoots two enemies. StartHowToPlay sets the hint text and, after one second, begins a chain
 * in which each tween or delayed call starts the next step. The finger and reticle visit
 * tapPoint1, tapPoint2, tapPoint3 and tapPointDefault, then chase the right enemy and then the
 * left enemy. Update moves whichever enemy is in enemyObj while isEnemyMoving is set.
 * EnemyOnTrigger ends each enemy's pass, and isEnd decides whether the second enemy follows or the
 * tutorial finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShootingHowToPlay : MonoBehaviour
{
	public Toggle DescriptionSkipToggle;

	public GameObject yubiForRenda;
	public GameObject yubiChild;
	public GameObject RockOnMoveImage;

	public GameObject launchPadLeft;
	public GameObject launchPadRight;
	public GameObject rightEnemy;
	public GameObject leftEnemy;
	
	/// <summary>
	/// Distance added to the enemy's x and y on each Update call, scaled by the cosine and sine of
	/// enemyRad, so the step depends on frame rate rather than elapsed time.
	/// </summary>
	private Vector2 speed = new Vector2 (0.1f,0.1f);
	private GameObject enemyObj;

	public GameObject hitParticle;

	public GameObject tapPoint1;
	public GameObject tapPoint2;
	public GameObject tapPoint3;
	public GameObject tapPointDefault;

	public GameObject tapPointEnemy1;
	public GameObject tapPointEnemy2;

	public Text howToTextSub;

	/// <summary>
	/// Offset from the reticle to the finger's first tap point. Later steps keep it so the finger
	/// seems to hold the reticle at the same grab point.
	/// </summary>
	private Vector3 tapDiff;
	private bool isEnemyMoving;
	private float enemyRad;
	private Vector2 enemyPos;
	/// <summary>
	/// Set once the left enemy's pass has begun. It makes the next EnemyOnTrigger end the tutorial
	/// instead of starting another enemy.
	/// </summary>
	private bool isEnd;

	void Start ()
	{
	}

	void Update ()
	{
		// Example: an enemy at (9, -3) aimed at a point at (0, -3) has enemyRad = π, so each frame
		// adds -0.1 to x and about 0 to y.
		if (isEnemyMoving) 
		{
			enemyPos = enemyObj.transform.position;
			enemyPos.x += speed.x * Mathf.Cos (enemyRad);
			enemyPos.y += speed.y * Mathf.Sin (enemyRad);
			enemyObj.transform.position = enemyPos;
		}
	}

	/// <summary>
	/// Entry point. It sets the localized hint, and one second later BeginHowToPlay starts the
	/// tween chain.
	/// </summary>
	public void StartHowToPlay ()
	{
		if (Application.systemLanguage == SystemLanguage.Japanese) 
		{
			howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("照準をタップしたまま移動します");
		} 
		else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) 
		{
			howToTextSub.GetComponent<TextLocalizer>().SetChineseString("移动攻击瞄准");
		} 
		else 
		{
			howToTextSub.text = "Tap on the aim and move.";
		}
		Invoker.InvokeDelayed (BeginHowToPlay , 1.0f);
	}

	/// <summary>
	/// Puts the demo objects back in their starting places. It does not stop tweens or delayed
	/// calls that are still pending.
	/// </summary>
	public void EndDescription ()
	{
		SetDefaultPosition ();
	}

	private void SetDefaultPosition ()
	{
		// Clearing isEnd lets a replay show the left enemy again after the first hit.
		isEnd = false;
		hitParticle.SetActive (false);
		rightEnemy.SetActive (false);
		leftEnemy.SetActive (false);
		yubiForRenda.transform.position = new Vector3 (4.8f, -3.0f,0.0f);
		RockOnMoveImage.transform.position = new Vector3 (0.0f,0.0f,90.0f);
		rightEnemy.transform.position = new Vector3 (9.0f, -3.0f ,90.0f);
		leftEnemy.transform.position = new Vector3 (-9.0f, -3.0f ,90.0f);
	}

	private void BeginHowToPlay ()
	{
		// Capture the grab offset before anything moves, because every later reticle target is
		// derived from it.
		tapDiff = tapPoint1.transform.position - RockOnMoveImage.transform.position;

		// Larger, half-transparent finger (alpha 0.5019608 = 128/255) shows a finger that is not
		// touching. The smaller, opaque look set on arrival shows a press.
		yubiForRenda.transform.localScale = new Vector3 (0.012f, 0.012f, 1);
		yubiForRenda.GetComponent<Image>().color = new Color (1, 1, 1, 0.5019608f);
		yubiForRenda.transform.DOMove (tapPoint1.transform.position, 1.0f).OnComplete(() => 
			{
				yubiForRenda.transform.localScale = new Vector3 (0.008f, 0.008f, 1);
				yubiForRenda.GetComponent<Image>().color = new Color (1, 1, 1, 1);
				yubiChild.SetActive (true);
				// The reticle starts 0.2 s after the finger, so it visibly trails the drag.
				Invoker.InvokeDelayed (MoveYubi2, 1.5f);
				Invoker.InvokeDelayed (MoveRockOnObj2 , 1.7f);
			}
		);
	}

	private void MoveYubi2 ()
	{
		yubiForRenda.transform.DOMove (tapPoint2.transform.position, 2.0f);
	}

	private void MoveRockOnObj2 ()
	{
		// Subtracting tapDiff keeps the reticle at the same offset from the finger as at the first
		// tap.
		RockOnMoveImage.transform.DOMove (tapPoint2.transform.position - tapDiff, 2.0f);
		Invoker.InvokeDelayed (MoveYubi3, 1.5f);
		Invoker.InvokeDelayed (MoveRockOnObj3 , 1.7f);
	}

	private void MoveYubi3 ()
	{
		yubiForRenda.transform.DOMove (tapPoint3.transform.position, 2.0f);
	}

	private void MoveRockOnObj3 ()
	{
		RockOnMoveImage.transform.DOMove (tapPoint3.transform.position - tapDiff, 2.0f);
		Invoker.InvokeDelayed (MoveYubiDefault, 1.5f);
		Invoker.InvokeDelayed (MoveRockOnObjDefault , 1.7f);
	}

	private void MoveYubiDefault ()
	{
		yubiForRenda.transform.DOMove (tapPointDefault.transform.position, 1.0f);
	}

	private void MoveRockOnObjDefault ()
	{
		// Only when the reticle is back at its default spot does the right enemy launch and the
		// finger and reticle head for it.
		RockOnMoveImage.transform.DOMove (tapPointDefault.transform.position - tapDiff, 1.00f).OnComplete (() => 
			{
				_rightEnemyStart();
				Invoker.InvokeDelayed (MoveYubiEnemy1, 0.5f);
				Invoker.InvokeDelayed (MoveRockOnObjEnemy1 , 0.7f);
			});
	}

	private void _rightEnemyStart ()
	{
		if (Application.systemLanguage == SystemLanguage.Japanese) 
		{
			howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("ターゲットに照準を合わせて指を離そう");
		} 
		else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) 
		{
			howToTextSub.GetComponent<TextLocalizer>().SetChineseString("让你的手指瞄准目标");
		} 
		else 
		{
			howToTextSub.text = "Tap on the aim and move.";
		}
		rightEnemy.SetActive (true);
		enemyObj = rightEnemy;
		// Angle in radians from the right enemy to tapPointEnemy1. Update uses it to move the
		// enemy straight toward that point.
		enemyRad = Mathf.Atan2 (tapPointEnemy1.transform.position.y - rightEnemy.transform.position.y , tapPointEnemy1.transform.position.x - rightEnemy.transform.position.x);
		isEnemyMoving = true;
	}

	private void MoveYubiEnemy1 ()
	{
		// The finger ends tapDiff away from the target, so the reticle itself lands on
		// tapPointEnemy1.
		yubiForRenda.transform.DOMove (tapPointEnemy1.transform.position + tapDiff, 2.0f);
	}

	private void MoveRockOnObjEnemy1 ()
	{
		RockOnMoveImage.transform.DOMove (tapPointEnemy1.transform.position, 2.0f);
	}

	/// <summary>
	/// Called by ShootingHowToPlayTrigger when an enemy touches the trigger. It releases the
	/// finger, freezes the enemy, shows the hit effect at the reticle and hides the enemy.
	/// </summary>
	public void EnemyOnTrigger ()
	{
		yubiChild.SetActive (false);
		yubiForRenda.transform.localScale = new Vector3 (0.012f, 0.012f, 1);
		yubiForRenda.GetComponent<Image>().color = new Color (1, 1, 1, 0.5019608f);
		isEnemyMoving = false;
		hitParticle.transform.position = RockOnMoveImage.transform.position;
		hitParticle.SetActive (true);
		enemyObj.SetActive (false);
		// For the first hit isEnd is still false, so the left enemy follows one second later. For
		// the second hit, DescriptionEnd is called instead.
		if (!isEnd) 
		{
			if (Application.systemLanguage == SystemLanguage.Japanese) 
			{
				howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("ターゲットにヒットしたら得点が増えます");
			} 
			else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) 
			{
				howToTextSub.GetComponent<TextLocalizer>().SetChineseString("如果你击中目标，分数会增加");
			} 
			else 
			{
				howToTextSub.text = "Tap on the aim and move.";
			}
			Invoker.InvokeDelayed (LeftEnemy , 1.0f);
		} 
		else 
		{
			Invoker.InvokeDelayed (DescriptionEnd , 1.0f);
		}
	}

	void DescriptionEnd ()
	{
		Debug.Log ("end");
	}

	private void LeftEnemy ()
	{
		hitParticle.SetActive (false);
		yubiForRenda.transform.localScale = new Vector3 (0.008f, 0.008f, 1);
		yubiForRenda.GetComponent<Image>().color = new Color (1, 1, 1, 1);
		yubiChild.SetActive (true);
		_leftEnemyStart();
		// As with the right enemy, the reticle starts 0.2 s after the finger.
		Invoker.InvokeDelayed (MoveYubiEnemy2, 0.5f);
		Invoker.InvokeDelayed (MoveRockOnObjEnemy2 , 0.7f);
	}

	private void _leftEnemyStart ()
	{
		leftEnemy.SetActive (true);
		enemyObj = leftEnemy;
		// Same heading calculation as for the right enemy, aimed at tapPointEnemy2.
		enemyRad = Mathf.Atan2 (tapPointEnemy2.transform.position.y - leftEnemy.transform.position.y , tapPointEnemy2.transform.position.x - leftEnemy.transform.position.x);
		isEnemyMoving = true;
	}

	private void MoveYubiEnemy2 ()
	{
		yubiForRenda.transform.DOMove (tapPointEnemy2.transform.position + tapDiff, 2.0f);
	}

	private void MoveRockOnObjEnemy2 ()
	{
		if (Application.systemLanguage == SystemLanguage.Japanese) 
		{
			howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("UFOを撃ち落とすと高得点 !");
		} 
		else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) 
		{
			howToTextSub.GetComponent<TextLocalizer>().SetChineseString("如果你击落飞碟，高分！");
		} 
		else 
		{
			howToTextSub.text = "Tap on the aim and move.";
		}
		RockOnMoveImage.transform.DOMove (tapPointEnemy2.transform.position, 2.0f).OnComplete (() => 
			{
				// The skip toggle appears only after the reticle reaches the second enemy's point.
				DescriptionSkipToggle.gameObject.SetActive (true);
			});
		// Set when this step starts, before the tween finishes, so the coming hit takes the ending
		// branch of EnemyOnTrigger.
		isEnd = true;
	}
}
