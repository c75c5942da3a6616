/*
 * Makes the reticle draggable by keeping the offset between the pointer and the reticle, so the
 * reticle doesn't jump to the touch point. BossHitMiss also shows a hit effect at the reticle for
 * one second.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;

public class ShootingRockOnObj : MonoBehaviour , IDragHandler,IEndDragHandler ,IBeginDragHandler
{
	private Vector3 localPos;
	private Vector3 defaultPos;
	public GameObject hitObj;
	private GameObject gameController;
	private Vector3 diffPos;

	void Start ()
	{
		// Base position for the first drag's offset. OnEndDrag replaces it with wherever the drag
		// left the reticle.
		defaultPos = transform.position;
		gameController = GameObject.FindGameObjectWithTag ("GameController");
	}

	public void BossHitMiss ()
	{
		// Each call starts its own one-second timer, so an earlier call's timer can hide hitObj
		// less than a second after a later call.
		hitObj.transform.position = this.gameObject.transform.position;
		hitObj.SetActive (true);
		StartCoroutine (ShootingOnceFinish ());
	}

	IEnumerator ShootingOnceFinish ()
	{
		yield return new WaitForSeconds (1.0f);
		hitObj.SetActive (false);
	}

	public void OnBeginDrag ( PointerEventData e ) 
	{
		RectTransformUtility.ScreenPointToWorldPointInRectangle (GetComponent<RectTransform>(), e.position, Camera.main,  out localPos );
		// Offset from the pointer's world point to the reticle's base position, measured once when
		// the drag begins.
		diffPos = defaultPos - localPos;
	}

	public void OnDrag ( PointerEventData e ) 
	{
		RectTransformUtility.ScreenPointToWorldPointInRectangle( GetComponent<RectTransform>(), e.position, Camera.main,  out localPos );
		// Only x and y come from the pointer plus the offset.
		transform.position = new Vector2 (localPos.x , localPos.y) + new Vector2( diffPos.x , diffPos.y);
	}

	public void OnEndDrag ( PointerEventData e ) 
	{
		defaultPos = this.gameObject.transform.position;
	}
}
