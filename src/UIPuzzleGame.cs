/*
 * Controls the puzzle scene's pause, failed, peek and success panels. Start reads the picture name
 * the menu saved under PuzzleTextureName. GetLinkID maps that name to a store link, icon index and
 * title of a promoted game. GameFinished shows these with a victory sound and fireworks, and
 * DownLoad opens the link. Exit returns to PuzzleMenu, via an interstitial ad when the ads manager
 * exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIPuzzleGame : MonoBehaviour {
    public GameObject PausePanel;
    public GameObject FailedPanel;
    public GameObject SuccessPanel;
    public GameObject PeekPanel;
    public GameObject FireWorks;
    public Text GameNameText;
    public Image GameIconImage;
    public AudioSource MusicSource;
    public AudioSource SoundSource;
    public AudioClip victoryClip;
    public Sprite[] GameIcons;

    /// <summary>
    /// These three fields are filled once by GetLinkID during Start, then read by GameFinished and
    /// DownLoad.
    /// </summary>
    private string LinkUrl = string.Empty;
    private int IconId;
    private string GameName = string.Empty;

    private void Start() {
        GetLinkID();
    }

    #region GamePause
    //----暂停游戏----
    public void PauseGame() {
        // A timeScale of 0 makes scaled time stand still (Time.deltaTime becomes 0) while the
        // pause panel is up.
        Time.timeScale = 0;
        PausePanel.SetActive(true);
    }

    //----游戏继续----
    public void ResumeGame() {
        Time.timeScale = 1;
        PausePanel.SetActive(false);
    }

    //----重新游戏----
    public void ResetGame() {
        // Only restores time and closes whichever of the pause or failed panels is open; this
        // method resets no puzzle state itself.
        Time.timeScale = 1;
        if (PausePanel.activeSelf) {
            PausePanel.SetActive(false);
        }
        if (FailedPanel.activeSelf) {
            FailedPanel.SetActive(false);
        }
    }

    //----提示游戏----
    public void ShowPeek() {
        // Time is restored and the pause panel closed, so the game runs normally while the peek
        // panel is shown.
        Time.timeScale = 1;
        PausePanel.SetActive(false);
        PeekPanel.SetActive(true);
    }

    public void HidePeek() {
        PeekPanel.SetActive(false);
    }

    //----退出游戏----
    public void ExitGame() {
        // Time.timeScale is global and persists across scene loads, so it is set back to 1 before
        // leaving to keep the next scene from starting frozen.
        Time.timeScale = 1;
        if (Singleton<MobileAdsManager>.Instance != null) {
            Singleton<MobileAdsManager>.Instance.ShowInterstitialAds("PuzzleMenu");
        } else {
            SceneManager.LoadScene("PuzzleMenu");
        }
    }
    #endregion

    #region GameSuccessful
    public void GameFailed() {
        FailedPanel.SetActive(true);
    }

    public void GameFinished() {
        SuccessPanel.SetActive(true);
        // IconId indexes GameIcons, so the array must hold at least 15 sprites for indices 0 to
        // 14; a name that matches no case leaves IconId at 0.
        GameIconImage.sprite = GameIcons[IconId];
        GameNameText.text = GameName;
        SoundSource.clip = victoryClip;
        SoundSource.Play();
        FireWorks.SetActive(true);
    }

    public void DownLoad() {
        Application.OpenURL(LinkUrl);
    }

    private void GetLinkID() {
        // Falls back to "1" when no picture was saved, which lands in the first case.
        string value = PlayerPrefs.GetString("PuzzleTextureName", "1");
        // Preset so a name outside "1" to "31" still has a link; in that case IconId stays 0 and
        // GameName stays empty.
        LinkUrl = "market://details?id=com.example.talking.husky";
        // Picture names map in pairs to one game, except "7" to "9", which all share one; e.g. "8"
        // gives IconId 3, the rabbit link and "Talking Rabbit".
        switch (value) {
            case "1":
            case "2":
                LinkUrl = "market://details?id=com.example.talking.husky";
                IconId = 0;
                GameName = "Talking Husky";
                break;
            case "3":
            case "4":
                LinkUrl = "market://details?id=com.example.talking.panther";
                IconId = 1;
                GameName = "Talking Black Panther";
                break;
            case "5":
            case "6":
                LinkUrl = "market://details?id=com.example.talking.dogs";
                IconId = 2;
                GameName = "Talking Dogs";
                break;
            case "7":
            case "8":
            case "9":
                LinkUrl = "market://details?id=com.example.talking.rabbit";
                IconId = 3;
                GameName = "Talking Rabbit";
                break;
            case "10":
            case "11":
                LinkUrl = "market://details?id=com.example.talking.koala";
                IconId = 4;
                GameName = "Talking Koala Bear";
                break;
            case "12":
            case "13":
                LinkUrl = "market://details?id=com.example.talking.bear";
                IconId = 5;
                GameName = "Talking Boxing Bear";
                break;
            case "14":
            case "15":
                LinkUrl = "market://details?id=com.example.talking.monkey";
                IconId = 6;
                GameName = "Talking Cute Monkey";
                break;
            case "16":
            case "17":
                LinkUrl = "market://details?id=com.example.talking.lion";
                IconId = 7;
                GameName = "Talking Lion";
                break;
            case "18":
            case "19":
                LinkUrl = "market://details?id=com.example.talking.eagle";
                IconId = 8;
                GameName = "Talking Eagle Flight";
                break;
            case "20":
            case "21":
                LinkUrl = "market://details?id=com.example.talking.wolf";
                IconId = 9;
                GameName = "Talking Wolf";
                break;
            case "22":
            case "23":
                LinkUrl = "market://details?id=com.example.talking.tiger";
                IconId = 10;
                GameName = "Talking Tiger";
                break;
            case "24":
            case "25":
                LinkUrl = "market://details?id=com.example.talking.horse";
                IconId = 11;
                GameName = "Talking Horse";
                break;
            case "26":
            case "27":
                LinkUrl = "market://details?id=com.example.talking.cat";
                IconId = 12;
                GameName = "Talking Cat";
                break;
            case "28":
            case "29":
                LinkUrl = "market://details?id=com.example.talking.goat";
                IconId = 13;
                GameName = "Talking Goat";
                break;
            case "30":
            case "31":
                LinkUrl = "market://details?id=com.example.game.talking.fox";
                IconId = 14;
                GameName = "Talking Fox";
                break;
        }
    }
    #endregion
}
