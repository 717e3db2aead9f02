/*
 * Runs a single, scene-persistent cross-promotion banner that keeps a JSON list of other apps in
 * the data folder, downloads one icon at a time and shows a window whose buttons open the current
 * app's market page. On Awake, when enough hours have passed since the last showing, it either
 * loads the saved descriptor and starts updateUI, or downloads a descriptor first. HandleResponse
 * saves a first or newer descriptor and then calls updateUI. updateUI picks the app at the saved
 * AdsFullIndex and hands off to CheckAndLoadImage, which fetches the icon if absent, sets
 * AdLoaded, shows the promo button and may start a descriptor download once the saved day is
 * behind today. ShowPromoWindow displays the loaded icon and advances the saved index, and state
 * is shared through static flags and the PlayerPrefs keys AdsFullIndex, AdsLastShowed,
 * FirstShowCross and UpdateAdsFullTime.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.IO;

namespace Velnotia.CrossPromo
{
    public class CrossPromoController : MonoBehaviour
    {
        public static CrossPromoController Instance;

        private const string KEY_ENABLED = "IsEnabled";
        private const string KEY_IOS = "-iOS";
        private const string KEY_ANDROID = "-Android";
        /// <summary>
        /// Of these keys, ParseResponse and parseItem read only Version, games, name, icon and pkg.
        /// </summary>
        private const string KEY_VERSION = "Version";
        private const string KEY_APP_PREFIX = "games";
        private const string KEY_APP_TITLE = "name";
        private const string KEY_IMAGE_URL = "icon";
        private const string KEY_ID = "pkg";
        private const string KEY_FRAME_COLOR = "FrameColor";
        private const string KEY_NEW_TEXT_COLOR = "NewTextColor";
        private const string KEY_PLAY_BTN_COLOR = "PlayBtnColor";
        private const string KEY_TEXT_BTN_COLOR = "PlayBtnTextColor";

        private CrossPromoDescriptor _currentDesc;
        /// <summary>
        /// Static, so it lasts for the whole run; once true, CheckAndLoadImage no longer compares
        /// the saved day with today.
        /// </summary>
        private static bool _updatesChecked;
        public bool LogOn = true;

        /// <summary>
        /// Minimum gap in hours between window showings, which Awake passes to CanShowAds; 0 lets
        /// every start through.
        /// </summary>
        [SerializeField]
        private int hours;

        public string DescriptorUrl;
        /// <summary>
        /// downloadImage appends each item's icon name straight to this prefix, so the prefix needs
        /// its trailing slash.
        /// </summary>
        public string ImageUrl = "http://203.0.113.10/image/";
        public GameObject PromoWindow;
        public GameObject PromoButton;
        public Text debugText;

        public Button PlayBtn;
        public Button OkBtn;

        public Image PromoImage;
        public Image FrameImage;
        public Image NewTextImage;
        public Image PlayBtnText;

        /// <summary>
        /// AdShown turns true when a descriptor download starts, and false on a download error, a
        /// failed image or once startImageTag reaches the app count.
        /// </summary>
        public static bool AdShown;
        public static bool AdLoaded;

        /// <summary>
        /// Counts updateUI calls in this instance, and updateUI stops loading images once the count
        /// reaches AppsCount.
        /// </summary>
        private int startImageTag;
        /// <summary>
        /// Copied from updateUI's argument, so that CheckAndLoadImage skips the daily check right
        /// after a new version has been applied.
        /// </summary>
        private bool forceReplace;

        void Awake()
        {
            // A second controller, such as one in a scene that is loaded again, destroys itself,
            // so Instance and its coroutines stay with the first.
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
            // When too few hours have passed since the last showing, nothing is loaded or
            // downloaded, and AdLoaded stays false for this run.
            if (CanShowAds(hours))
            {
                if (Utils.ConfigFileExists())
                {
                    CrossDebug("----already have adsFull.json---");
                    loadConfig();
                    StartCoroutine(updateUI());
                }
                else
                    checkForUpdates();
            }
            else
                CrossDebug("----------------No show time---------------");
        }


        private void checkForUpdates()
        {
            CrossDebug("----checkForUpdates----");
            // Set before the download starts, so a later CheckAndLoadImage in this run does not
            // start a second descriptor download.
            _updatesChecked = true;
            StartCoroutine(DownloadJsonDescriptor());            
        }

        private void loadConfig()
        {
            string filePath = Utils.GetSettingsFilePath();
            string text = File.ReadAllText(filePath);
            // HandleResponse compares the downloaded Version against this loaded descriptor, so it
            // must be loaded before any download that finds the file present.
            _currentDesc = ParseResponse(text);
        }


        private IEnumerator DownloadJsonDescriptor()
        {
            CrossDebug("----------------DownloadJsonDescriptor---------");
            AdShown = true;
            
            WWW www = new WWW(DescriptorUrl);

            yield return www;
            if (www.error != null)
            {
                AdShown = false;
                Debug.LogWarning("CrossPromo: WWW error: " + www.error);
            }
            else
            {
                CrossDebug("CrossPromo: Descriptor downloaded");
                // Waiting here keeps the descriptor download running until the file write and the
                // UI update have finished.
                yield return StartCoroutine(HandleResponse(www.text));
            }            
        }


        private IEnumerator HandleResponse(string responseJson)
        {
            CrossPromoDescriptor descriptor = ParseResponse(responseJson);

            if (Utils.ConfigFileExists())
            {
                // Only a strictly higher Version replaces the saved file; an equal or lower one
                // leaves the current icons and file alone.
                if (descriptor.Version > _currentDesc.Version)
                {
                    CrossDebug("新下载的json以更新");
                    //删除老图片
                    for (int i = 0; i < _currentDesc.AppsCount; i++)
                    {
                        // Deleting every old icon makes CheckAndLoadImage download afresh, even
                        // when the new descriptor reuses an old file name with new content.
                        string path = Utils.GetImagePath(_currentDesc.Items[i].IconUrl);
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }
                    }
                    File.WriteAllText(Utils.GetSettingsFilePath(), responseJson);
                    // Day of the last config write, counted from 0001-01-01 so that a new
                    // year is later too. CheckAndLoadImage refreshes only once a later day is
                    // seen.
                    PlayerPrefs.SetInt ("UpdateAdsFullTime", (DateTime.Today - DateTime.MinValue).Days);
                    _currentDesc = descriptor;
                    // Passing true stops CheckAndLoadImage from running the daily check again
                    // right after this download.
                    yield return StartCoroutine (updateUI (true));
                }
                else
                {
                    CrossDebug("CrossPromo: Downloaded version is not new.");
                    if (PromoButton != null)
                    {
                        // The button follows whatever AdLoaded the last CheckAndLoadImage left.
                        PromoButton.SetActive(AdLoaded);
                    }
                }
            }
            else
            {
                CrossDebug("CrossPromo: First time file load");
                File.WriteAllText(Utils.GetSettingsFilePath(), responseJson);
                // The first save also starts the day count that later daily checks compare
                // against.
                PlayerPrefs.SetInt("UpdateAdsFullTime", (DateTime.Today - DateTime.MinValue).Days);
                _currentDesc = descriptor;
                yield return StartCoroutine (updateUI());
            }

            yield return null;
        }

        private IEnumerator updateUI(bool _forceReplace = false)
        {
            // The count rises even when the descriptor is null and the method stops at once.
            startImageTag ++;
            CrossDebug("**************updateUI*****************");
            if (_currentDesc == null)
            {
                Debug.LogWarning("CrossPromo: desciptor is NULL");
                yield break;                    
            }
            
            int index = PlayerPrefs.GetInt("AdsFullIndex", 0);
            // A saved index past the list wraps to the start: with 3 apps, a saved 5 becomes 0.
            index = index >= _currentDesc.AppsCount ? 0 : index;

            _curPromoSpriteUrl = _currentDesc.Items[index].IconUrl;		//得到当前要显示的图片的名字
            _curPromoPkg = _currentDesc.Items[index].Id;

            forceReplace = _forceReplace;

            // With AppsCount 3, the first two calls go on to load an image, and the third call
            // raises the count to 3 and stops with AdShown false.
            if (startImageTag >= _currentDesc.AppsCount)
            {
                CrossDebug("全部安装");
                AdShown = false;
                yield break;
            }

            // Started without waiting, so updateUI returns before the image is checked.
            StartCoroutine(CheckAndLoadImage());
        }

        private IEnumerator CheckAndLoadImage()
        {
            
            // A present file counts as loaded, so an icon is fetched only once until
            // HandleResponse deletes it.
            if (!System.IO.File.Exists(Utils.GetImagePath(_curPromoSpriteUrl)))
            {
                CrossDebug("downloadImage = " + _curPromoSpriteUrl);
                //沒有下载下来文件
                
                CoroutineWithData cd = new CoroutineWithData(this, downloadImage(_curPromoSpriteUrl));

                yield return cd.coroutine;

                // The cast works because downloadImage's last yield is a bool, which
                // CoroutineWithData keeps as result.
                bool success = (bool)cd.result;
                CrossDebug("图片下载结束");
                if (!success)
                {
                    Debug.LogWarning("CrossPromo: Failded to load image");
                    AdShown = false;
                    AdLoaded = false;
                }
                else
                {
                    CrossDebug("图片下载成功");
                    AdLoaded = true;
                }
                
            }
            else
            {
                CrossDebug(" ======= " + _curPromoSpriteUrl + "       Exists");
                AdLoaded = true;			//先默认为加载下来
            }

            if (!forceReplace && !_updatesChecked)
            {
                // The default is today, so with no saved day the comparison is false and no
                // download starts. With 737000 saved and today 737001, a new descriptor is
                // fetched.
                if (PlayerPrefs.GetInt("UpdateAdsFullTime", (DateTime.Today - DateTime.MinValue).Days) < (DateTime.Today - DateTime.MinValue).Days)
                {
                    checkForUpdates();
                }
                else
                {
                    if (PromoButton != null)
                    {
                        PromoButton.SetActive(AdLoaded);
                    }
                    // Marks today's check as done, so later updateUI calls in this run just show
                    // the button.
                    _updatesChecked = true;
                }
            }
            else if (PromoButton != null)
            {
                PromoButton.SetActive(AdLoaded);
            }
        }

        public void UpdatePromoSprite()
        {
            PlayerPrefsKey.MoreCloseTime = Time.time;
            // Hides the button until the next game's image is ready. CheckAndLoadImage shows it
            // again once the image is there.
            AdLoaded = false;
            if (PromoButton != null)
            {
                PromoButton.SetActive(false);
            }
            // Passing false lets CheckAndLoadImage run the daily check if this run has not done it
            // yet.
            StartCoroutine(updateUI(false));
        }


        public void ShowPromoWindow(int hour = 0)
        {
            if (AdLoaded)
            {
                // The delegate captures the package id now, so a later change of the current app
                // does not alter the open window's buttons.
                UnityEngine.Events.UnityAction api = getBtnAction(_curPromoPkg);

                PlayerPrefs.SetInt("FirstShowCross", 1);
                // CanShowAds later subtracts these ticks from the current ticks to measure the gap
                // since this showing.
                PlayerPrefs.SetString("AdsLastShowed", DateTime.Now.Ticks.ToString ());
                PromoWindow.SetActive(true);
                // Clearing the runtime listeners first keeps repeated showings from stacking
                // market-page handlers on the buttons.
                PlayBtn.onClick.RemoveAllListeners();
                OkBtn.onClick.RemoveAllListeners();
                PlayBtn.onClick.AddListener(api);
                OkBtn.onClick.AddListener(api);
                CrossDebug("_curPromoSpriteUrl = " + _curPromoSpriteUrl);
                PromoImage.sprite = Utils.GetPromoSprite(_curPromoSpriteUrl);
                // With 3 apps, index 2 becomes 3 and wraps to 0. The new index is only read by the
                // next updateUI, so this window keeps the current icon.
                int number = PlayerPrefs.GetInt("AdsFullIndex", 0) + 1;
                number = number >= _currentDesc.AppsCount ? 0 : number;
                PlayerPrefs.SetInt("AdsFullIndex", number);
            }
            else
            {
                CrossDebug(" 图片没有下载完成 ");
            }


        }

        public void HidePromoWindow()
        {
            PromoWindow.SetActive(false);
        }


        private CrossPromoDescriptor ParseResponse(string json)
        {
            CrossPromoDescriptor descriptor = new CrossPromoDescriptor();
            JSONNode node = JSON.Parse(json);

            // ParseResponse fills only Version, AppsCount and Items; the colour, flag and App
            // properties keep their default values.
            descriptor.Version = node[KEY_VERSION].AsInt;

            var items = node[KEY_APP_PREFIX].AsArray;
            descriptor.AppsCount = items.Count;
            for (int i = 0; i < items.Count; i++)
            {
                var item = parseItem(items[i]);
                descriptor.Items.Add(item);
            }

            return descriptor;
        }

        /// <summary>
        /// Maps the name, icon and pkg fields of one entry to the title, the icon file name and the
        /// package id.
        /// </summary>
        private static AppItem parseItem(JSONNode node)
        {
            return new AppItem
            {
                AppTitle = node[KEY_APP_TITLE],
                IconUrl = node[KEY_IMAGE_URL],
                Id = node[KEY_ID]
            };
        }

        /// <summary>
        /// Yields a bool last, false on error and true after writing the bytes under the icon's
        /// name in the data folder; CheckAndLoadImage reads it through CoroutineWithData.
        /// </summary>
        private IEnumerator downloadImage(string url)
        {
            CrossDebug("    start         downloadImage   ");
            WWW www = new WWW(ImageUrl + url);
            // Polls once a second while the request runs; earlier yields also pass through
            // CoroutineWithData.result but are replaced by the final bool.
            while (www.progress < 1)
            {
                yield return new WaitForSeconds(1F);
                CrossDebug("    www.progress " + www.progress);            
            }
            yield return www;
            if (www.error != null)
            {
                CrossDebug("             downloadImage    failed ");
                Debug.LogWarning("CrossPromo: WWW error: " + www.error);
                yield return false;
            }
            else
            {
                CrossDebug("             downloadImage    success ");
                File.WriteAllBytes(Utils.GetImagePath(url), www.bytes);
                yield return true;
            }
        }

        private UnityEngine.Events.UnityAction getBtnAction(string id)
        {
            return delegate
            {
                Application.OpenURL("market://details?id=" + id);
            };
        }

        private float TimeTicksToSeconds(long ticks)
        {
            CrossDebug("tickeScend = " + ticks / (float)TimeSpan.TicksPerSecond);
            // The ticks are divided by 10,000,000 per second and negative gaps become 0, so
            // 36,000,000,000 ticks give 3600 seconds.
            return ticks / (float)TimeSpan.TicksPerSecond > 0 ? ticks / (float)TimeSpan.TicksPerSecond : 0f;
        }

        public bool CanShowAds(int hour = 0)
        {
            // Passes if the window was never shown, or if the seconds since AdsLastShowed are at
            // least 3600 × hour. With hour 2 it needs 7200 seconds, and hour 0 always passes
            // because the gap is never below 0.
            return PlayerPrefs.GetInt("FirstShowCross", 0) == 0 || TimeTicksToSeconds(DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("AdsLastShowed", "0"))) >= 3600 * hour;
        }

        public bool CrossPromoLoaded()
        {
            return AdLoaded;
        }


        //~~~~~~~~ DEBUG  ~~~~~~~~~
        void CrossDebug(string str)
        {
            // The debug text shows only the latest message.
            if (LogOn)
                Debug.Log(str);

            if (debugText != null)
                debugText.text = str;
        }


        private class AppItem
        {
            public string AppTitle
            {
                get;
                set;
            }

            public string IconUrl
            {
                get;
                set;
            }

            public string Id
            {
                get;
                set;
            }

            public void Print()
            {
                Debug.Log("Title: " + AppTitle + ", icon url: " + IconUrl + ", id: " + Id);
            }
        }

        /// <summary>
        /// Holds one parsed descriptor, whose Items list starts empty so ParseResponse can add
        /// entries at once.
        /// </summary>
        private class CrossPromoDescriptor
        {
            public CrossPromoDescriptor()
            {
                Items = new List<AppItem>();
            }

            public bool IsEnabled
            {
                get;
                set;
            }

            public Color FrameColor
            {
                get;
                set;
            }
            public Color NewTextColor
            {
                get;
                set;
            }
            public Color PlayBtnColor
            {
                get;
                set;
            }
            public Color PlayBtnTextColor
            {
                get;
                set;
            }

            public AppItem App
            {
                get;
                set;
            }

            public int AppsCount
            {
                get;
                set;
            }

            public int Version
            {
                get;
                set;
            }

            public List<AppItem> Items
            {
                get;
                set;
            }
        }

        private static string _curPromoSpriteUrl = string.Empty;
        private static string _curPromoPkg = string.Empty;

        /// <summary>
        /// Runs a coroutine for its owner and keeps its most recent yielded value in result, so a
        /// caller that waits on coroutine can read the final value.
        /// </summary>
        class CoroutineWithData
        {
            public Coroutine coroutine { get; private set; }
            public object result;
            IEnumerator target;
            public CoroutineWithData(MonoBehaviour owner, IEnumerator target)
            {
                this.target = target;
                this.coroutine = owner.StartCoroutine(Run());
            }

            IEnumerator Run()
            {
                while (target.MoveNext())
                {
                    // Each value is stored and then yielded on, so Unity still honours waits such
                    // as WaitForSeconds inside the wrapped coroutine.
                    result = target.Current;
                    yield return result;
                }
            }
        }
    }


}
