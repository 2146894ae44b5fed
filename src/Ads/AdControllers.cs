/*
 * Disposable ad controller contracts: a banner can be shown, hidden, destroyed and asked whether
 * it is active; the fullscreen and rewarded-video contracts declare nothing beyond Dispose.
 */
using System;

namespace Ads
{
    public interface IAdBannerController : IDisposable
    {
        void ShowBanner();
        void HideBanner();
        void DestroyAd();
        bool isActive();
    }
}

namespace Ads.Fullscreens
{
    public interface IAdFullscreenController : IDisposable
    {
    }
}

namespace Ads.RewardedVideo
{
    public interface IAdRewardedVideoController : IDisposable
    {
    }
}
