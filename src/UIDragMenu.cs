/*
 * Drives the puzzle menu. On start it shows a bottom banner ad when the ads manager exists. It
 * also restores the music and sound volumes from PlayerPrefs (default 1) into the sliders and
 * audio sources, and slider changes go back through the same setters. Picking a picture stores its
 * name for the puzzle scene, hides the banner and loads PuzzleGame. Exiting hides the banner and
 * returns to GameScene, through an interstitial ad when the ads manager exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIDragMenu : MonoBehaviour {

    public GameObject SettingPanel;

    public Slider MusicSlider;
    public Slider SoundSlider;

    public AudioSource MusicAudio;
    public AudioSource SoundAudio;

    public AudioClip ClickClip;

    public Image MusicButton;
    public Sprite[] MusicSprites;

    public Image SoundButton;
    public Sprite[] SoundSprites;

    private void Start() {
        if (Singleton<MobileAdsManager>.Instance != null) {
            Singleton<MobileAdsManager>.Instance.ShowBannerAds(TextAnchor.LowerCenter);
        }

        //----Music Value Init----
        float value = PlayerPrefs.GetFloat("PuzzleMusicVolume", 1);
        // Assigning a slider only fires its change event when the value differs, so SetMusicValue
        // is called directly to apply the icon and volume either way.
        MusicSlider.value = value;
        SetMusicValue(value);

        //----Sound Value Init----
        value = PlayerPrefs.GetFloat("PuzzleSoundVolume", 1);
        SoundSlider.value = value;
        SetSoundValue(value);
    }

    /// <summary>
    /// 显示设置面板
    /// </summary>
    /// <param name="isShow">布尔类型</param>
    public void ShowSettingPanel(bool isShow) {
        SettingPanel.SetActive(isShow);
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void ExitGame() {
        if (Singleton<MobileAdsManager>.Instance != null) {
            Singleton<MobileAdsManager>.Instance.HideBannerAds();
        }
        if (Singleton<MobileAdsManager>.Instance != null) {
            Singleton<MobileAdsManager>.Instance.ShowInterstitialAds("GameScene");
        } else {
            SceneManager.LoadScene("GameScene");
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="TextureName">图片名称</param>
    public void EnterGame(string TextureName) {
        // Written before the scene load so UIPuzzleGame can read it in its Start and map the
        // picture name to a promoted game.
        PlayerPrefs.SetString("PuzzleTextureName", TextureName);
        if (Singleton<MobileAdsManager>.Instance != null) {
            Singleton<MobileAdsManager>.Instance.HideBannerAds();
        }
        SceneManager.LoadScene("PuzzleGame");
    }

    /// <summary>
    /// 音乐音量设置
    /// </summary>
    /// <param name="value">控制的数值</param>
    public void OnMusicValueChanged(float value) {
        SetMusicValue(value);
    }

    /// <summary>
    /// 设置音乐音量
    /// </summary>
    /// <param name="value">控制的数值</param>
    private void SetMusicValue(float value) {
        // A value at or below 0.01 shows MusicSprites[1], and anything higher shows
        // MusicSprites[0], so the array needs at least two entries; e.g. 0.005 picks index 1 yet
        // still sets volume 0.005.
        if (value <= 0.01f) {
            MusicButton.sprite = MusicSprites[1];
        } else {
            MusicButton.sprite = MusicSprites[0];
        }
        // Every change is saved, so the next Start restores the last slider position.
        PlayerPrefs.SetFloat("PuzzleMusicVolume", value);
        MusicAudio.volume = value;
    }

    /// <summary>
    /// 声效音量设置
    /// </summary>
    /// <param name="value">控制的数值</param>
    public void OnSoundValueChanged(float value) {
        SetSoundValue(value);
    }

    /// <summary>
    /// 设置声效音量
    /// </summary>
    /// <param name="value">控制的数值</param>
    private void SetSoundValue(float value) {
        // Uses the same 0.01 threshold and two-sprite rule as SetMusicValue.
        if (value <= 0.01f) {
            SoundButton.sprite = SoundSprites[1];
        } else {
            SoundButton.sprite = SoundSprites[0];
        }
        PlayerPrefs.SetFloat("PuzzleSoundVolume", value);
        SoundAudio.volume = value;
    }
}
