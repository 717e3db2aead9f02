/*
 * Reacts to the player controller's MovePrologue event with value 0 by moving this object in local
 * space from a start point chosen by player type to the local position of playerControl.PlayerPos.
 * The move takes 1.5s for Rabbits and Eagle and 3s otherwise. For every type except Rabbits, the
 * coroutine waits until shortly before arrival and calls HandleMoveComplete, which turns the
 * player's transform back to zero local rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MovePrologue : MonoBehaviour {
	
	public PlayerAniController playerControl;

	void Awake () {
		if(playerControl == null) {
			playerControl = FindObjectOfType<PlayerAniController>();
		}
		// Subscribed in Awake, so playerControl must resolve here.
		playerControl.MovePrologue += HandleMovePrologue;
	}
	
	void HandleMovePrologue (object sender, int e)
	{
		// Only value 0 starts the entry; every other value is ignored.
		if(e == 0) { // 進場(JUMP -> DOG)	
			float time = 3f;			
			switch(playerControl.CurrentPlayerType) {
			case PlayerAniController.PlayerType.Rabbits:
			case PlayerAniController.PlayerType.Eagle:
				time = 1.5f;
				break;
			default:
				time = 3f;
				break;
			}
			StartCoroutine(DogMoveIn(time));
		}
	}
	
	IEnumerator DogMoveIn (float time) {
		if(playerControl.CurrentPlayerType == PlayerAniController.PlayerType.Rabbits) {
			transform.localPosition = new Vector3(0, 0, -6);
			// Multiplying by zero gives the zero vector, so the rotation is simply reset.
			transform.localEulerAngles = Vector3.down * 0;
			transform.DOLocalMove(playerControl.PlayerPos.localPosition, time).SetAutoKill(true);	
		}
		else if(playerControl.CurrentPlayerType == PlayerAniController.PlayerType.Eagle) {
			transform.localPosition = new Vector3(5, 5, -5);
			// Faces the player's world position from the start point before moving.
			transform.LookAt(playerControl.PlayerPos);
			transform.DOLocalMove(playerControl.PlayerPos.localPosition, time).SetAutoKill(true);	
			// The wait is clamped at zero; with Eagle's 1.5s it is 1s, so the player turns half a
			// second before arrival.
			yield return new WaitForSeconds(time - .5f > 0 ? time - .5f : 0);			
			HandleMoveComplete();
		}
		else {	
			// Horse and Cat start with a smaller z offset than the remaining types.
			if(playerControl.CurrentPlayerType == PlayerAniController.PlayerType.Horse || playerControl.CurrentPlayerType == PlayerAniController.PlayerType.Cat) {
				transform.localPosition = new Vector3(2.6f, 0, 1);
			}
			else {
				transform.localPosition = new Vector3(2.6f, 0, 1.7f);
			}
			transform.localEulerAngles = Vector3.down * 90;
			transform.DOLocalMove(playerControl.PlayerPos.localPosition, time).SetAutoKill(true);	
			// With the default 3s this waits 2s, starting the player's turn 1s before arrival.
			yield return new WaitForSeconds(time - 1f > 0 ? time - 1f : 0);
			HandleMoveComplete();
		}
	}

	/// <summary>
	/// Public, so it can also be called directly; Eagle turns over 1.5s, all other types over 1s.
	/// </summary>
	public void HandleMoveComplete()
	{		
		float rotateTime = 0;
		switch(playerControl.CurrentPlayerType) {
		case PlayerAniController.PlayerType.Eagle:
			rotateTime = 1.5f;
			break;
		default:
			rotateTime = 1f;			
			break;
		}
		playerControl.transform.DOLocalRotate(Vector3.zero, rotateTime).SetAutoKill(true);
	}
}
