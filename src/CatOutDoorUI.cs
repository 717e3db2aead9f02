/*
 * Builds the outdoor scene around the cat saved under CurrentDog: it loads OutDoor/Cat plus that
 * index from Resources, gives the cat's CatMoveController the scene's ball sound and aims the
 * state-driven camera at the cat. It also shows a banner ad, replaces it with an interstitial when
 * leaving and passes on the jump button.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class CatOutDoorUI: MonoBehaviour {
    public CatMoveController catController;
    public AudioSource ballAudio;
    public CinemachineStateDrivenCamera cameraDriven;

    private void Awake() {
        int index = PlayerPrefs.GetInt("CurrentDog", 0);
        GameObject cat = Instantiate(Resources.Load<GameObject>("OutDoor/Cat" + index));
        catController = cat.GetComponent<CatMoveController>();
        catController.BallAudio = ballAudio;
        cameraDriven.Follow = cat.transform;
        cameraDriven.LookAt = cat.transform.Find("CameraFollow");
        cameraDriven.m_AnimatedTarget = cat.GetComponent<Animator>();
    }

    private void Start() {
        Singleton<MobileAdsManager>.Instance.ShowBannerAds(TextAnchor.LowerCenter);
    }

    public void BackGameScene() {
        Singleton<MobileAdsManager>.Instance.HideBannerAds();
        Singleton<MobileAdsManager>.Instance.ShowInterstitialAds("GameScene");
    }

    public void Jump() {
        catController.Jump();
    }
}
