using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// One instance kept across scenes: shows the banner and interstitials through the ad service
/// and reports when an interstitial closes.
/// </summary>
public class MobileAdsManager : Singleton<MobileAdsManager>
{
    public string BannerPlacement = "banner";
    public string InterstitialPlacement = "interstitial";
    public string VideoPlacement = "video";

    public event Action InterstitialClosed;

    void Awake()
    {
        // A copy built by a later scene load gives way to the one already kept.
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    public bool IsInterstitialReady
    {
        get { return Advertisement.IsReady(InterstitialPlacement); }
    }

    public bool isVideoAdReady2()
    {
        return Advertisement.IsReady(VideoPlacement);
    }

    public void ShowBannerAds(TextAnchor anchor)
    {
        Advertisement.Banner.Show(BannerPlacement);
    }

    public void HideBannerAds()
    {
        Advertisement.Banner.Hide();
    }

    /// <summary>
    /// Whatever the result, InterstitialClosed is raised when the ad closes and the named scene,
    /// if any, is loaded.
    /// </summary>
    public void ShowInterstitialAds(string scene)
    {
        Advertisement.Show(InterstitialPlacement, new ShowOptions()
        {
            resultCallback = result =>
            {
                if (InterstitialClosed != null)
                {
                    InterstitialClosed();
                }
                if (!string.IsNullOrEmpty(scene))
                {
                    SceneManager.LoadScene(scene);
                }
            }
        });
    }
}
