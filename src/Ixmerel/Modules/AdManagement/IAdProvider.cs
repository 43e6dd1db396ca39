/*
 * Ad backend contract: initialized with AdSettings, identified by a factory key string, and able
 * to show interstitial, rewarded and banner ads.
 */
using UnityEngine;

namespace Ixmerel.Modules.AdManagement
{
    public interface IAdProvider
    {
        void Initialize(AdSettings settings);
        string GetProviderFactoryKey();
        void ShowInterstitialAd();
        void ShowRewardedAd();
        void ShowBannerAd();
    }
}
