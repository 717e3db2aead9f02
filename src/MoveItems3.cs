/*
 * Works like the MoveItems2 show, triggered by the player's MoveComplete value equal to
 * CurrentAniType, except that the start is deferred by DelayStart through DelayStartSet, which
 * plays the clips, shows the item and schedules the hide and camera moves. IsMove is set as soon
 * as the event arrives, so repeats during the wait are ignored, and a reset during the wait drops
 * the pending DelayStartSet through CancelInvoke. With SetItemPos, this object is first moved to
 * the player's position and rotation. Clip times, MoveTime and DelayTime all count from
 * DelayStartSet, not from the event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MoveItems3 : MonoBehaviour {
	
	public PlayerAniController playerControl;
	public GameObject ChildItem;
	public Animator ChildAni;
	public int CurrentAniType = 4;
	public float MoveTime = 10f;
	/// <summary>
	/// Seconds between the matching event and the actual start of the show.
	/// </summary>
	public float DelayStart;
	[SerializeField] private bool IsMove;
	public AudioClip[] Clips;
	public float[] ClipTime;
	public bool IsCameraMove;
	public Transform Movetarget;
	public float DelayTime;
	public float MoveCameraTime;
	public float DelayBackTime;
	private Vector3 StartPos = Vector3.zero;
	private Quaternion StartRot = Quaternion.identity;
	public bool SetItemPos;

	void Awake () {
		// Resolved in Awake so the reference exists when Start subscribes.
		if(playerControl == null) {
			playerControl = FindObjectOfType<PlayerAniController>();
		}
	}
	
	void Start () {
		playerControl.MoveComplete += HandleMoveComplete;
		if(IsCameraMove) {
			StartPos = Camera.main.transform.position;
			StartRot = Camera.main.transform.rotation;
		}
	}
	
	void HandleMoveComplete (object sender, int e)
	{
		if(e == -1 && IsMove) {
			IsMove = false;
			CancelInvoke();
			StopAllCoroutines();
			if(ChildItem != null) {
				ChildItem.SetActive(false);
			}
			if(IsCameraMove) {
				Camera.main.transform.DOKill();
				Camera.main.transform.position = StartPos;
				Camera.main.transform.rotation = StartRot;
			}
			return;
		}
		if(e == CurrentAniType && !IsMove) {
			// Set before the delay so a repeated event while waiting cannot queue a second start.
			IsMove = true;
			// A run that ended on the camera's return or at MoveTime may still have timers pending;
			// they would cut this run short.
			CancelInvoke();
			Invoke("DelayStartSet", DelayStart);
		}
		else if(e != CurrentAniType) {
			// During the DelayStart wait the item is still hidden, so a different value lands in
			// the IsMove branch, whose CancelInvoke drops the pending start.
			if(ChildItem != null && ChildItem.activeSelf) {
				IsMove = false;
				CancelInvoke();
				StopAllCoroutines();
				ChildItem.SetActive(false);
				if(IsCameraMove) {
					Camera.main.transform.DOKill();
					Camera.main.transform.position = StartPos;
					Camera.main.transform.rotation = StartRot;
				}
			}
			else if(IsMove) {
				IsMove = false;
				CancelInvoke();
				StopAllCoroutines();
				if(IsCameraMove) {
					Camera.main.transform.DOKill();
					Camera.main.transform.position = StartPos;
					Camera.main.transform.rotation = StartRot;
				}
			}
		}
	}

	IEnumerator PlaySound(AudioClip sound, float time) {
		yield return new WaitForSeconds(time);
		playerControl.AudioSet.clip = sound;
		playerControl.AudioSet.Play();
	}

	void DelayStartSet() {
		if(Clips.Length > 0) {
			for(int i = 0; i < Clips.Length; i++) {
				StartCoroutine(PlaySound(Clips[i], ClipTime[i]));
			}
		}
		if(ChildItem != null) {
			if(SetItemPos) {
				// Copies the player's world position and rotation to this object; skipped when
				// ChildItem is unassigned.
				transform.position = playerControl.transform.position;
				transform.eulerAngles = playerControl.transform.eulerAngles;
			}
			ChildItem.SetActive(true);
			if(ChildAni != null) {
				ChildAni.SetTrigger("Play");
			}
		}
		// Counted from this call: DelayStart 2 with MoveTime 10 hides the item 12s after the
		// event.
		Invoke("HideChildItem", MoveTime);
		if(IsCameraMove) {
			Invoke("MoveCamera", DelayTime);
		}
	}
	
	void MoveCamera() {
		Camera.main.transform.DOMove(Movetarget.position, MoveCameraTime).SetAutoKill(true);
		Camera.main.transform.DORotate(Movetarget.rotation.eulerAngles, MoveCameraTime).SetAutoKill(true);
		Invoke("MoveCameraBack", DelayBackTime);
	}
	
	void MoveCameraBack() {
		// As in the outward move, only the position tween's completion hides the item and clears
		// IsMove.
		Camera.main.transform.DOMove(StartPos, MoveCameraTime).SetAutoKill(true).OnComplete(HideChildItem);
		Camera.main.transform.DORotate(StartRot.eulerAngles, MoveCameraTime).SetAutoKill(true);
	}
	
	void HideChildItem () {
		IsMove = false;
		if(ChildItem != null) {
			ChildItem.SetActive(false);
		}
	}

	void OnDestroy() {
		// Unsubscribes so the player controller stops calling into this destroyed component.
		playerControl.MoveComplete -= HandleMoveComplete;
	}
}
