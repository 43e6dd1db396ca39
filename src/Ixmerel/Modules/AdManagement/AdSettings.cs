/*
 * Serializable ad configuration set in the inspector: the key that selects a provider, a game ID,
 * and one placement ID each for interstitial, rewarded and banner ads, read through the
 * IAdSettings getter methods.
 */
using Ixmerel.Common.Interfaces;
using UnityEngine;

namespace Ixmerel.Modules.AdManagement
{
    [System.Serializable]
    public class AdSettings : IAdSettings
    {
        /// <summary>
        /// Compared with the providers' providerKey constants in AdManager; a value matching
        /// neither selects Unity Ads.
        /// </summary>
        [SerializeField]
        private string providerFactoryKey;

        [SerializeField]
        private string gameID;

        [SerializeField]
        private string interstitialAdID;

        [SerializeField]
        private string rewardedAdID;

        [SerializeField]
        private string bannerAdID;

        public string GetProviderFactoryKey()
        {
            return providerFactoryKey;
        }

        public string GetGameID()
        {
            return gameID;
        }

        public string GetInterstitialAdID()
        {
            return interstitialAdID;
        }

        public string GetRewardedAdID()
        {
            return rewardedAdID;
        }

        public string GetBannerAdID()
        {
            return bannerAdID;
        }
    }
}
