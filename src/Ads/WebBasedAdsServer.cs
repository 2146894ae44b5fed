/*
 * Wraps a shared native Android banner integrator as a weighted banner controller for the manager.
 * Every instance drives one static Java object, created with the current activity when the class
 * is first used. For that reason each ShowBanner re-initializes it with this instance's server,
 * slot, refresh value and retention before showing. Hiding clears only this instance's active flag
 * but hides the shared native banner.
 */
using Utility.Random;
using UnityEngine;

namespace Ads
{
    public class WebBasedAdsServer : IAdBannerController, IHaveWeight
    {
        bool active = false;
        private string ServerUrl = string.Empty;
        private string SlotId = string.Empty;
        private int _retention = 0;
        private int RefreshTime = 30000;
        private double WEIGHT = 30;

        /// <summary>
        /// Shared by all instances, so hiding through any one of them hides whatever banner is
        /// showing.
        /// </summary>
        static AndroidJavaObject promotionServerIntegrator = new AndroidJavaObject("com.teltatix.adsintegrator.integrator.PromotionIntegratorToUnity", AndroidActivity.getCurrentActivity());

        public WebBasedAdsServer(string ServerUrl, string SlotId, double Weight, int RefreshTime)
        {
            WEIGHT = Weight;
            this.ServerUrl = ServerUrl;
            this.SlotId = SlotId;
            this.RefreshTime = RefreshTime;
        }

        double IHaveWeight.Weight
        {
            get
            {
                return WEIGHT;
            }
        }

        void InitServer()
        {
            promotionServerIntegrator.Call("InitPromotionIntegrator", this.ServerUrl, this.SlotId, this.RefreshTime, _retention);

        }
        public void ShowBanner()
        {
            // Hides first so the native side is reset before it is re-initialized for this server
            // and slot.
            HideBanner();
            InitServer();
            active = true;
            promotionServerIntegrator.Call("ShowBanner");

        }

        public void HideBanner()
        {
            active = false;
            promotionServerIntegrator.Call("HideBanner");
        }

        public void DestroyAd()
        {
            HideBanner();
        }

        public bool isActive()
        {
            return this.active;
        }

        public void Dispose()
        {
        }

    }
}
