/*
 * Switches the scene between a talking screen (MainPanel) and exploration mode, changing the
 * control panels, the movement controller, environment audio volume and PlayerPrefsKey state
 * together in ExploreWorld and BackTalking. Rewarded ads go through Unity Advertisements: WatchTv
 * records which panel asked in rewardTag and the result callback grants that reward.
 * ShowCurrentControlButton keeps one context button visible, and the wolf region forwards button
 * presses to an Animal found in Start. The static main gives other code access to the most
 * recently awakened instance.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using MalbersAnimations;

public class PlayerExploreUI : MonoBehaviour {

	public GameObject MainPanel;
	public GameObject InControlPanel;
	public GameObject InControl;
	public PlayerAniController playerControl;
	public PlayerMoveController playerMoveCon;
	public static PlayerExploreUI main;
	public PanelAnim VideoPanel;
	public PanelAnim UnlockCharacterPanel;
	public PanelAnim UnlockSkinPanel;
	public PanelAnim UnlockClothPanel;
	public GameObject jumpBtn;
	public GameObject sitBtn;
	public GameObject giftBtn;
	public GameObject videoBtn;
	public GameObject carBtn;
	public GameObject speakerBtn;
	public AudioSource[] envirSource;

	[Header("Wolf")]
	public Animator playerAnim;
	public Rigidbody playerRigidbody;
	private Animal newAnimal;
	public UISprite speedBtnSprite;
	public UIButton speedBtn;
	public GameObject eatButton;

	[Header("Tiger")]
	public bool isTiger;

	/// <summary>
	/// Set by WatchTv and read only in HandleShowResult; 0 to 3 select a reward, any other value
	/// grants nothing.
	/// </summary>
	private int rewardTag;
	/// <summary>
	/// Cycles 1, 2, 3, 1 through ButtonSpeedClick, or 1, 2, 1 when isTiger is set.
	/// </summary>
	public int speed = 1;

	void Awake () {
		main = this;
		// Environment audio stays silent until ExploreWorld raises it to 1.
		foreach(AudioSource source in envirSource) {
			source.volume = 0;
		}
	}

	void Start () {
		if(playerControl == null) {
			playerControl = FindObjectOfType<PlayerAniController>();
		}
		if(playerMoveCon == null) {
			playerMoveCon = FindObjectOfType<PlayerMoveController>();
		}
		if(playerMoveCon != null) {
			// Movement stays off until ExploreWorld turns it on.
			playerMoveCon.enabled = false;
		}
		
		if(playerControl != null) {
			if(playerControl.CurrentPlayerType == PlayerAniController.PlayerType.Kids) {
				// An empty name matches no case, leaving only the jump button visible.
				ShowCurrentControlButton(string.Empty);
			}


			if(playerControl.CurrentPlayerType == PlayerAniController.PlayerType.Wolf || playerControl.CurrentPlayerType == PlayerAniController.PlayerType.Tiger) {
				Debug.Log("===========aaaaaaaaaaaaa===========");
				// Any Animal in the scene becomes the target of the wolf control buttons.
				newAnimal = FindObjectOfType<Animal>();
			}

		}

		// For the tiger the Animal is taken from the object carrying ChangeMaterials, replacing
		// any found above.
		if(isTiger) {
			PlayerPrefsKey.Sound_state = true;
			newAnimal = FindObjectOfType<ChangeMaterials>().transform.GetComponent<Animal>();
		}
	}

	/// <summary>
	/// Mirrors BackTalking: panels, isMove, movement controller, state, sound flag and volumes are
	/// all flipped the other way.
	/// </summary>
	public void ExploreWorld() {		
		MainPanel.SetActive(false);
		InControlPanel.SetActive(true);
		this.InControl.SetActive(true);
		playerControl.isMove = true;
		if(playerMoveCon != null) {
			playerMoveCon.enabled = true;
		}
		PlayerPrefsKey.CurrentState = PlayerPrefsKey.PlayerState.Control;
		PlayerPrefsKey.Sound_state = true;
		foreach(AudioSource source in envirSource) {
			source.volume = 1;
		}

		if(playerControl.CurrentPlayerType == PlayerAniController.PlayerType.Wolf) {
			playerControl.PlayerExploreWorld();
		}
	}

	public void BackTalking() {
		foreach(AudioSource source in envirSource) {
			source.volume = 0;
		}
		MainPanel.SetActive(true);
		InControlPanel.SetActive(false);
		this.InControl.SetActive(false);
		if(playerMoveCon != null) {
			playerMoveCon.ChickDrive();
			playerMoveCon.enabled = false;
		}
		playerControl.isMove = false;
		playerControl.EnterScreen();
		PlayerPrefsKey.CurrentState = PlayerPrefsKey.PlayerState.Stand;
		PlayerPrefsKey.Sound_state = false;

		if(playerControl.CurrentPlayerType == PlayerAniController.PlayerType.Wolf) {
			playerControl.PlayerBackTalking();
		}
	}

	public void WatchTv(string tag) {
		// When no ad is ready nothing happens and rewardTag keeps its old value.
		if (Advertisement.IsReady("rewardedVideo")) {
			// int.Parse throws on a non-numeric tag; this runs only when an ad is ready.
			rewardTag = int.Parse(tag);
			ShowOptions options = new ShowOptions() { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			// Each finished reward hides the panel that asked and opens the item box; tag 0 also
			// adds 50 coins.
			if(rewardTag == 0) {
				HideVideoPanel();
				PlayerPrefsKey.AddGameCoins(50);
				VideoPanel.SetVisible(false);
				playerMoveCon.itemAction.OpenBox();
			}
			else if(rewardTag == 1) {
				HideUnlockCharacterPanel();
				playerMoveCon.itemAction.OpenBox();
			}
			else if(rewardTag == 2) {
				HideUnlockSkinPanel();
				playerMoveCon.itemAction.OpenBox();
			}
			else if(rewardTag == 3) {
				HideUnlockClothPanel();
				playerMoveCon.itemAction.OpenBox();
			}
			//Here Reward Your Player For Watching The Ad.
			break;
		// Skipped or failed ads grant nothing and leave the requesting panel open.
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			//Player Skipped The Ad. So No Reward.
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	public void ShowVideoPanel() {
		VideoPanel.SetVisible(true);
	}

	public void HideVideoPanel() {
		VideoPanel.SetVisible(false);
	}

	public void ShowUnlockCharacterPanel() {
		UnlockCharacterPanel.SetVisible(true);
	}

	public void HideUnlockCharacterPanel() {
		UnlockCharacterPanel.SetVisible(false);
	}

	public void ShowUnlockClothPanel() {
		UnlockClothPanel.SetVisible(true);
	}
	
	public void HideUnlockClothPanel() {
		UnlockClothPanel.SetVisible(false);
	}
	
	public void ShowUnlockSkinPanel() {
		UnlockSkinPanel.SetVisible(true);
	}
	
	public void HideUnlockSkinPanel() {
		UnlockSkinPanel.SetVisible(false);
	}

	/// <summary>
	/// Resets to the default of only the jump button, then shows the named one; "car" swaps jump
	/// for the car and speaker buttons, and an unknown name keeps the default.
	/// </summary>
	public void ShowCurrentControlButton(string btnName) {
		jumpBtn.SetActive(true);
		sitBtn.SetActive(false);
		giftBtn.SetActive(false);
		videoBtn.SetActive(false);
		carBtn.SetActive(false);
		speakerBtn.SetActive(false);
		switch(btnName) {
		case "sit":
			sitBtn.SetActive(true);
			break;
		case "gift":
			giftBtn.SetActive(true);
			break;
		case "video":
			videoBtn.SetActive(true);
			break;
		case "car":
			jumpBtn.SetActive(false);
			carBtn.SetActive(true);
			speakerBtn.SetActive(true);
			break;
		}
	}


	#region 老狼控制
	/// <summary>
	/// Each control button calls newAnimal, which Start assigns for Wolf, Tiger or isTiger.
	/// </summary>
	public void ButtonJumpClick()
	{
		newAnimal.SetJump();
	}

	public void ButtonHowlClick()
	{
		newAnimal.SetAction(1);
	}

	public void ButtonSleepClick()
	{
		newAnimal.SetAction(6);
	}

	public void ButtonEatClick()
	{
		newAnimal.SetAction(2);
	}

	public void ButtonSpeedClick()
	{
		// Each step updates both the sprite and the button's normal sprite to the new level's
		// name, then sets the matching speed flag on the Animal.
		if (this.speed == 1)
		{
			this.speed = 2;
			speedBtnSprite.spriteName = "ButtonSpeed2";
			speedBtn.normalSprite = "ButtonSpeed2";
			newAnimal.Speed2 = true;
		}
		else if (this.speed == 2)
		{
			if(isTiger)
			{
				this.speed = 1;
				speedBtnSprite.spriteName = "ButtonSpeed1";
				speedBtn.normalSprite = "ButtonSpeed1";
				newAnimal.Speed1 = true;
			}
			else
			{
				this.speed = 3;
				speedBtnSprite.spriteName = "ButtonSpeed3";
				speedBtn.normalSprite = "ButtonSpeed3";
				newAnimal.Speed3 = true;
			}
		
		}
		else if (this.speed == 3)
		{
			this.speed = 1;
			speedBtnSprite.spriteName = "ButtonSpeed1";
			speedBtn.normalSprite = "ButtonSpeed1";
			newAnimal.Speed1 = true;
		}
	}

	public void ButtonAttackClick()
	{
		newAnimal.ActionID = -1;
		newAnimal.SetAttack(-1);
	}
	#endregion

	public void ShowEatButton() {
		eatButton.SetActive(true);
	}

	public void HideEatButton() {
		eatButton.SetActive(false);
	}

	public void OutDoorScene() {
		// Shows an interstitial through the shared MobileAdsManager singleton, passing
		// "GameScene".
		Singleton<MobileAdsManager>.Instance.ShowInterstitialAds("GameScene");
	}
}
