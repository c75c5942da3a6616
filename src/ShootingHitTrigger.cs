/*
 * Decides whether a shot hits the target currently passing through this end-point trigger. The
 * trigger callbacks track the colliding "EnemyPlayer" target and an in-zone flag. Shooting, called
 * by the controller, uses them to show the target's points and destroy it, or to show "Miss". A
 * coroutine then clears the text and particle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//終着点のトリガー当たり判定クラス
public class ShootingHitTrigger : MonoBehaviour
{
    public Text pointText;						//ポイント表示テキスト
    public GameObject HitParticle;				//シュートヒット時のパーティクル

	private ShootingGameController gameController;//ゲームの進行管理クラス


	private Collider2D targetObj;				//ターゲット用成果物
	private bool isHitting;						//現在ヒット計測しているかのフラグ

	// Start is called before the first frame update
    void Start()
    {
		HitParticle.SetActive(false);
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ShootingGameController>();
		
		isHitting = false;
    }

	// Update is called once per frame
    void Update()
    {
        
    }

	//終着点入ったとき（ターゲットがぶつかったとき）、ターゲット用成果物にその対象を入れる
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag != "EnemyPlayer") {
			return;
		}
		// Only the most recent entering target is kept. Any exit clears both this reference and
		// the hit flag.
		targetObj = other;
	}

	//ターゲットが終着点に入っている場合のの処理
	private void OnTriggerStay2D(Collider2D other) {
		if(other.tag != "EnemyPlayer") {
			return;
		}
		isHitting = true;
	}

	//終着点から対象が抜けた際の処理
	private void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag != "EnemyPlayer") {
			return;
		}

		if(isHitting) {
			isHitting = false;
		}
		targetObj = null;
	}

	//シュートした時の処理
	public void Shooting() {

		if(isHitting) {
			// If the flag is set but no target is recorded, nothing is shown and no clean-up
			// coroutine starts.
			if(targetObj != null) {
				HitParticle.transform.position = transform.position;
				HitParticle.SetActive(true);

				int point = targetObj.GetComponent<ShootingTarget>().GetPoint();
				targetObj.GetComponent<ShootingTarget>().DestroyObj();
				pointText.text = point.ToString();

				StartCoroutine(ShootingOnceFinish());
			}
		} else {
			pointText.text = "Miss";
			StartCoroutine(ShootingOnceFinish());
		}
	}

    //コルーチン　発射後
	//            少し遅れて当てた当たらなかった文字を無しにする・パーティクルを非表示にする
    IEnumerator ShootingOnceFinish()
    {
        // The hit or miss feedback stays for 1.5 seconds.
        yield return new WaitForSeconds(1.5f);
        pointText.text = string.Empty;
		HitParticle.SetActive(false);
	}
}
