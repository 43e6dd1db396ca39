/*
 * Ad provider selected for the google-ads key; Initialize reads nothing from the settings, and
 * each Show method writes a log message naming the ad type.
 */
using Ixmerel.Common.Interfaces;
using UnityEngine;


namespace Ixmerel.Modules.AdManagement
{
    public class GoogleAdsProvider : IAdProvider
    {
        /// <summary>
        /// AdManager.InitializeProvider chooses this provider for this key.
        /// </summary>
        public const string providerKey = "google-ads";

        public GoogleAdsProvider()
        {
        }

        public void Initialize(AdSettings settings)
        {
        }


        /// <summary>
        /// Returns the same constant that AdManager switches on when choosing a provider.
        /// </summary>
        public string GetProviderFactoryKey()
        {
            return providerKey;
        }


        public void ShowBannerAd()
        {
            Debug.Log("Showing Google Banner Ad");
        }

        public void ShowInterstitialAd()
        {
            Debug.Log("Showing Google Interstitial Ad");
        }

        public void ShowRewardedAd()
        {
            Debug.Log("Showing Google Rewarded Ad");
        }
    }
}
