/*
 * Holds static game state shared across scenes: ad counters, UI-hover checks that input handlers
 * use to ignore clicks, and PlayerPrefs-backed coins and strength. Coins never go below 0 and
 * default to 200; strength is capped at 100 when set and defaults to 100.
 */
using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// 状态控制，存储Collider信息
/// </summary>
public class PlayerPrefsKey : MonoBehaviour
{
    public enum PlayerState { Stand, Agent, Control }
    public static bool IsShowAdsBefore = false;
    public static bool IsShowNativeMore = false;
    public static bool IsFirstLoad = true;

    public static int GameSceneAdsShowNum = 0;
    public static int GameSceneAdsShowNumMax = 2;
    public static bool IsAutoWeather = true;
    public static string _sceneToLoad = "GameScene";
    public static PlayerState CurrentState = PlayerState.Control;
    public static float MoreCloseTime = 0;
    public static bool isShowFullAds = false;
    public static int WeatherID = 0;
    public static bool Sound_state = false;
    /// <summary>
    /// Checks the NGUI camera; IsMouseOverUGUI checks the EventSystem.
    /// </summary>
    public static bool IsMouseOverUI
    {
        get
        {
            GameObject obj = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;
            if (obj != null)
            {
                return true;
            }
            return false;
        }
    }

    public static bool IsMouseOverUGUI
    {
        get
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return true;
            }
            // A click within half a second of MoreCloseTime still counts as over the UI.
            if (Time.time - MoreCloseTime < 0.5f)
            {
                return true;
            }
            return false;
        }
    }
    #region 人数

    public static void AddGameCoins(int Coins)
    {
        // A negative total is stored as 0, so spending more coins than the player owns leaves 0.
        int currentCoins = GetGameCoins() + Coins;
        if (currentCoins < 0)
        {
            PlayerPrefs.SetInt("GameCoins", 0);
        }
        else
        {
            PlayerPrefs.SetInt("GameCoins", currentCoins);
        }
    }

    /// <summary>
    /// 获取游戏金币
    /// </summary>
    /// <returns></returns>
    public static int GetGameCoins()
    {
        return PlayerPrefs.GetInt("GameCoins", 200);
    }

    #endregion
    #region 动力存储

    public static int GetStrength()
    {
        return GetStrengthValue();
    }

    public static int timeChangeToSecond(int day, int hour, int minute, int second)
    {
        // Example: (1, 2, 3, 4) gives 4 + 180 + 7200 + 86400 = 93784 seconds.
        return second + minute * 60 + hour * 3600 + day * 24 * 3600;
    }

    public static string getStrengthTime()
    {
        return PlayerPrefs.GetString("StrengthTime", "0");
    }

    /// <summary>
    /// 存储
    /// </summary>
    public static void SetStrengthTime()
    {
        int month = System.DateTime.Now.Month;
        int day = System.DateTime.Now.Day;
        int hour = System.DateTime.Now.Hour;
        int minute = System.DateTime.Now.Minute;
        int second = System.DateTime.Now.Second;
        // Stored as the month, a dash, and the seconds since the start of the month as computed by
        // timeChangeToSecond.
        string time = month + "-" + timeChangeToSecond(day, hour, minute, second);
        PlayerPrefs.SetString("StrengthTime", time);
    }

    public static void SetStrengthValue(int value)
    {
        // Only the upper bound is enforced; negative values are stored as given.
        if (value > 100)
        {
            value = 100;
        }
        PlayerPrefs.SetInt("StrengthValue", value);
    }

    public static int GetStrengthValue()
    {
        return PlayerPrefs.GetInt("StrengthValue", 100);
    }

    #endregion

}
