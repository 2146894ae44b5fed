/*
 * Runs a single persistent banner-ad manager that builds its banner controllers from downloaded
 * string sets at startup and offers static entry points for showing, hiding and destroying
 * banners. Start turns each string set into a WebServerAdsInfo and then a web-based banner
 * controller, falling back to one built-in server, and hides everything before any show request.
 * ShowBanner puts up one randomly picked banner unless one is already active or the no-ads item is
 * owned, and the no-ads state is read live from the store inventory on each check. Granting the
 * no-ads item notifies listeners and tears down all banners and timers.
 */
using System.Collections.Generic;
using UnityEngine;
using DLC;
using Ads.Fullscreens;

using Ads.RewardedVideo;
using Utility.Random;

namespace Ads
{
    public class AdsManager : MonoBehaviour
    {

        /// <summary>
        /// Pulls the slot, server and weight entries out of one string set; a missing key leaves
        /// Slot or Server null and Weight at 0.
        /// </summary>
        private class WebServerAdsInfo
        {
            public string Slot;
            public string Server;
            public double Weight;

            public WebServerAdsInfo(StringSets stringSets)
            {
                if (stringSets.Items.ContainsKey("slot"))
                {
                    Slot = stringSets.Items["slot"];
                }
                if (stringSets.Items.ContainsKey("server"))
                {
                    Server = stringSets.Items["server"];
                }
                if (stringSets.Items.ContainsKey("weight"))
                {
                    // TryParse sets Weight to 0 when the text isn't a number, so a malformed
                    // weight becomes 0 instead of throwing.
                    double.TryParse(stringSets.Items["weight"], out Weight);
                }
            }
        }

        private IAdFullscreenController FullscreenController = null;
        private IAdRewardedVideoController RewardedVideoController = null;

        private static bool isNoAdsPurchasedimmediatly = false;

        /// <summary>
        /// Listeners receive false when the no-ads item is granted, just before the banners are
        /// torn down.
        /// </summary>
        public static System.Action<bool> OnNoAdsPurchasedAction;


        private bool isUpdaterStarted = false;

        /// <summary>
        /// Holds every banner controller; it is filled in Start, and the show, hide and rotate
        /// steps iterate or index it.
        /// </summary>
        private readonly WeightedRandomList<IAdBannerController> AdsStorageList = new WeightedRandomList<IAdBannerController>();

        /// <summary>
        /// Reads the store balance on every access, so a purchase takes effect at once without a
        /// cached flag.
        /// </summary>
        public static bool isNoAdsPurchased
        {
            get
            {
                return IsOnlyNoAdsPurchased;
            }
        }

        /// <summary>
        /// True only while the scene named game is active and the active picture set is either the
        /// user's own images or the embedded set.
        /// </summary>
        public static bool IsPackagesWithinADS {
            get {
                return IsMyImages || IsEmbededPackage;
            }
        }

        public static bool IsOnlyNoAdsPurchased
        {
            get
            {
                try
                {
                    // Convert.ToBoolean turns any nonzero balance into true, so a balance of 1 or
                    // more counts as owned and 0 as not owned.
                    return System.Convert.ToBoolean(Soomla.Store.StoreInventory.GetItemBalance(DLC.Purchases.GoodOldPuzzlesStore.NO_ADS.ItemId));
                }
                catch (System.Exception ex)
                {
                    // A store failure is logged and treated as not purchased, so ads stay enabled.
                    Debug.LogException(ex);
                    return false;
                }
            }
        }

        public static bool IsMyImages
        {
            get
            {
                return isPictureSetExistAndGameRun && DLC.Content.GetActivePictureSet().IsMyImages;
            }
        }

        public static bool IsEmbededPackage
        {
            get
            {
                return isPictureSetExistAndGameRun && DLC.Content.GetActivePictureSet().Alias == "PokemonArts";
            }
        }

        /// <summary>
        /// Checks the picture set for null first so the two properties above can dereference it
        /// safely in order, and also requires the game scene.
        /// </summary>
        private static bool isPictureSetExistAndGameRun
        {
            get
            {
                return DLC.Content.GetActivePictureSet() != null && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("game");
            }
        }

        public static AdsManager Instance; //singleton

        /// <summary>
        /// Slot of the next banner for the rotation in _UpdateBannerVisibility; wraps back to 0
        /// after the last entry.
        /// </summary>
        private int BannerPosition = 0;

        /// <summary>
        /// Used as the WaitForSeconds delay between rotations in UpdateBannersVisibilityCorutine.
        /// </summary>
        private const int BANNER_REFRESH_TIME = 30; //сек

        public List<IAdBannerController> AvailableAds
        {
            get
            {
                return AdsStorageList;
            }
        }

        /// <summary>
        /// True when at least one controller reports itself active; _ShowBanner uses it to avoid
        /// putting up a second banner.
        /// </summary>
        private bool AnyAdsActive
        {
            get
            {
                IAdBannerController controller = AdsStorageList.Find(item => { return item.isActive(); });
                return controller == null ? false : true;
            }
        }

        /// <summary>
        /// Keeps the first AdsManager across scene loads and destroys any later copy at once, so
        /// Instance refers to the surviving object.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                DestroyImmediate(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                Instance = this;
            }
        }

        private void Start()
        {
            // Holds the launch time of the first run in seconds since the Unix epoch; 0 means it
            // was never recorded.
            int first_run = SettingsManager.GetInt("first_run");
            if (first_run == 0)
            {
                System.TimeSpan timeSpan = System.DateTime.Now - new System.DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime();
                // Elapsed seconds since the Unix epoch in local time, floored to an int and stored
                // so later starts skip this branch.
                first_run = Mathf.FloorToInt((float)timeSpan.TotalSeconds);
                SettingsManager.SetInt("first_run", first_run);
            }

            // устанавливаем баннеры
            if (DLC.Content.Instance.StringSetsStorage.Count > 0)
            {
                // One controller per string set, each with its own server, slot and weight, and
                // all with the same 30000 refresh value passed to the native side.
                foreach (StringSets stringSets in DLC.Content.Instance.StringSetsStorage.Values)
                {
                    WebServerAdsInfo serverAdsInfo = new WebServerAdsInfo(stringSets);
                    AdsStorageList.Add(new WebBasedAdsServer(serverAdsInfo.Server, serverAdsInfo.Slot, serverAdsInfo.Weight, 30000));
                }

            }
            else
            {
                // With no downloaded string sets a single built-in server with weight 100 is
                // added, so the list has at least one entry after Start.
                AdsStorageList.Add(new WebBasedAdsServer("http://banners.example:8083/android", "puzzle_clones", 100, 30000));
            }

            // Starts with every banner hidden; nothing shows until ShowBanner is called.
            _HideBanners();
        }

        private void OnLevelWasLoaded(int level)
        {
        }

        void OnDestroy()
        {

            foreach (var item in AdsStorageList)
            {
                item.Dispose();
            }
            if (FullscreenController != null)
            {
                FullscreenController.Dispose();
            }
            if (RewardedVideoController != null)
            {
                RewardedVideoController.Dispose();
            }
        }

        void _HideBanners()
        {
            foreach (var item in AdsStorageList)
            {
                item.HideBanner();
            }
        }

        /// <summary>
        /// Hides all banners, shows the one at BannerPosition, then advances the position
        /// round-robin; with three controllers the order is 0, 1, 2, 0.
        /// </summary>
        void _UpdateBannerVisibility()
        {
            _HideBanners();
            if (AdsStorageList[BannerPosition] != null)
            {
                AdsStorageList[BannerPosition].ShowBanner();
            }

            BannerPosition = (BannerPosition + 1 < AdsStorageList.Count) ? BannerPosition + 1 : 0;
        }

        /// <summary>
        /// Full teardown after the no-ads grant: hide and destroy each banner, then stop every
        /// coroutine on this object so no timer can show one again.
        /// </summary>
        void _DestroyBannerUpdater()
        {
            _HideBanners();

            foreach (var item in AdsStorageList)
            {
                item.DestroyAd();
            }
            StopAllCoroutines(); 
        }

        void OnNoAdsPurchased()
        {
            if (OnNoAdsPurchasedAction != null)
            {
                OnNoAdsPurchasedAction.Invoke(false);
            }
            _DestroyBannerUpdater();
        }


        /// <summary>
        /// Rotates banners every BANNER_REFRESH_TIME seconds until StopAllCoroutines in _HideBanner
        /// or _DestroyBannerUpdater ends it.
        /// </summary>
        System.Collections.IEnumerator UpdateBannersVisibilityCorutine()
        {
            while (true)
            {
                _UpdateBannerVisibility();
                yield return new WaitForSeconds(BANNER_REFRESH_TIME);
            }
        }


        void _HideBanner()
        {
            StopAllCoroutines(); //сначла отключаем таймер, чтобы он не показал баннеры
            Instance._HideBanners();
        }

        /// <summary>
        /// Shows at most one banner at a time and respects the no-ads purchase; reached through the
        /// static ShowBanner.
        /// </summary>
        void _ShowBanner()
        {
            if (AnyAdsActive)
            {
                return;
            }

            if (isNoAdsPurchased || Instance == null)
            {
                return;
            }

            // Picks a controller through GetRandom; a null or already active pick ends the call
            // without showing anything.
            var iAdBannerController = AdsStorageList.GetRandom();
            if (iAdBannerController == null || iAdBannerController.isActive ())
            {
                return;
            }

            iAdBannerController.ShowBanner();  
        } 

        public static void ShowBanner()
        {
            if (Instance != null && !isNoAdsPurchased)
            {
                Instance._ShowBanner();
            }
        }

        /// <summary>
        /// Destroys banner ads only while the instance exists and no-ads isn't owned; after a
        /// purchase, OnNoAdsPurchased has already run the teardown.
        /// </summary>
        public static void DisposeBanners()
        {
            if (Instance != null && !isNoAdsPurchased)
            {
                Instance._DestroyBanners();
            }
        }

        void _DestroyBanners()
        {

            foreach (var item in AdsStorageList)
            {
                item.DestroyAd();
            }
        }


        public static void RequestInterstital()
        {
           
        }

        public static void PreloadRewardedVideo()
        {
           
        }

        public static bool IsRewardedVideoLoaded()
        {
            return false;
        }

        public static void ShowRewardedVideo(System.Action<bool> OnRewardedVideoCallback )
        {
            
        }

        public static bool IsFullscreenLoaded()
        {
            return false;
        }

        public static void ShowInterstitial()
        {
         
        }

        /// <summary>
        /// Stops the rotation timer and hides all banners when the manager exists.
        /// </summary>
        public static void HideBanner(bool DisposeAndroidMediator = false)
        {
            if (Instance != null)
            {
                Instance._HideBanner();
            }
        }

        /// <summary>
        /// Grants the no-ads item in the store only if it isn't owned yet, then tears down banners;
        /// the teardown runs even when the item was already owned.
        /// </summary>
        public static void GiveNoAdsItemToUser()
        {
            isNoAdsPurchasedimmediatly = true;
            if (!isNoAdsPurchased)
            {
                Debug.Log("GiveNoAdsItemToUser ");
                Soomla.Store.StoreInventory.GiveItem(DLC.Purchases.GoodOldPuzzlesStore.NO_ADS.ItemId, 1);
                RectTransformChanger.ChangePosition();
            }
            if (Instance != null)
            {
                Instance.OnNoAdsPurchased();
            }
        }
    }



}
