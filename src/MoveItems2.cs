/*
 * Listens to the player controller's MoveComplete event and, when the reported value equals
 * CurrentAniType, runs one timed show: each clip is scheduled on the player's shared AudioSource,
 * ChildItem is shown and its animator triggered, the item is hidden after MoveTime, and the main
 * camera can tween to Movetarget and back. IsMove blocks a second start while a run is active. A
 * value of -1 during a run, or any other value while the item shows or a run is active, cancels
 * timers and coroutines, hides the item and snaps the camera to the pose captured in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MoveItems2 : MonoBehaviour {
	
	public PlayerAniController playerControl;
	public GameObject ChildItem;
	public Animator ChildAni;
	public int CurrentAniType = 4;
	public float MoveTime = 10f;
	/// <summary>
	/// True from the start of a run until HideChildItem or a reset clears it.
	/// </summary>
	[SerializeField] private bool IsMove;
	public AudioClip[] Clips;
	public float[] ClipTime;
	public bool IsCameraMove;
	public Transform Movetarget;
	public float DelayTime;
	public float MoveCameraTime;
	public float DelayBackTime;
	/// <summary>
	/// Captured in Start only when IsCameraMove is set; every reset and MoveCameraBack return the
	/// camera here.
	/// </summary>
	private Vector3 StartPos = Vector3.zero;
	private Quaternion StartRot = Quaternion.identity;

	void Awake () {
		
	}
	
	void Start () {
		if(playerControl == null) {
			playerControl = FindObjectOfType<PlayerAniController>();
		}
		// Paired with the removal in OnDestroy.
		playerControl.MoveComplete += HandleMoveComplete;
		if(IsCameraMove) {
			StartPos = Camera.main.transform.position;
			StartRot = Camera.main.transform.rotation;
		}
	}
	
	void HandleMoveComplete (object sender, int e)
	{
		// -1 only acts while a run is active; otherwise it falls through and, not matching
		// CurrentAniType, reaches the reset branches below.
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
			// A run that ended on the camera's return may still have its MoveTime or camera timers
			// pending; they would cut this run short.
			CancelInvoke();
			if(Clips.Length > 0) {
				for(int i = 0; i < Clips.Length; i++) {
					// Each clip gets its own coroutine delayed by the ClipTime entry at the same
					// index, all on one AudioSource, so a later clip replaces an earlier one:
					// ClipTime {0, 2} plays the first at once and swaps to the second at 2s.
					StartCoroutine(PlaySound(Clips[i], ClipTime[i]));
				}
			}
			IsMove = true;
			if(ChildItem != null) {
				ChildItem.SetActive(true);
				if(ChildAni != null) {
					ChildAni.SetTrigger("Play");
				}
			}
			// Either this timer or the camera return's completion hides the item, whichever comes
			// first: with DelayTime 1, DelayBackTime 3 and MoveCameraTime 2, the return starts at
			// 4s and hides the item at 6s, before MoveTime 10.
			Invoke("HideChildItem", MoveTime);
			if(IsCameraMove) {
				Invoke("MoveCamera", DelayTime);
			}
		}
		else if(e != CurrentAniType) {
			// Another value while the item is visible ends the run at once.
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
				// Run active but item hidden or unassigned: stop timers and restore the camera
				// only.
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
	
	void MoveCamera() {
		Camera.main.transform.DOMove(Movetarget.position, MoveCameraTime).SetAutoKill(true);
		Camera.main.transform.DORotate(Movetarget.rotation.eulerAngles, MoveCameraTime).SetAutoKill(true);
		// DelayBackTime counts from the start of the outward tweens, not from their end.
		Invoke("MoveCameraBack", DelayBackTime);
	}
	
	void MoveCameraBack() {
		// Only the position tween carries the completion callback; the rotation tween runs
		// alongside it.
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
		playerControl.MoveComplete -= HandleMoveComplete;
	}
}
