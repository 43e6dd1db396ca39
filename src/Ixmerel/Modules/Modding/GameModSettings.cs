/*
 * Holds values set by the designer in the installer asset's serialized fields. Each getter returns
 * its field as stored, with no range checks.
 */
using System.Collections.Generic;
using Ixmerel.Common.ContentItems;
using Ixmerel.Common.Interfaces;
using UnityEngine;

namespace Ixmerel.Modules.Modding
{
    /// <summary>
    /// Serialized inside GameModSettingsInstaller. The interstitial frequency must not be 0, since
    /// the result screen takes a modulus by it.
    /// </summary>
    [System.Serializable]
    public class GameModSettings : IGameModSettings
    {
        [SerializeField]
        private List<CurrencyContentItem> supportedCurrencies;

        [SerializeField]
        private int interstitialAdFrequency;

        /// <summary>
        /// Unity serializes these fields as whole numbers, and a field left unset in the asset
        /// reads as 0.
        /// </summary>
        [SerializeField]
        private int retryScreenWaitingSeconds;

        [SerializeField]
        private int rewardMultiplierAfterAdWatch;

        /// <summary>
        /// The list itself is returned, so a caller that changes it changes the settings directly.
        /// GameModManager indexed the list once at start and does not see later changes.
        /// </summary>
        public List<CurrencyContentItem> GetSupportedCurrencies()
        {
            return supportedCurrencies;
        }

        public int GetInterstitialAdFrequency()
        {
            return interstitialAdFrequency;
        }

        public int GetRetryScreenWaitingSeconds()
        {
            return retryScreenWaitingSeconds;
        }

        public int GetRewardMultiplierAfterAdWatch()
        {
            return rewardMultiplierAfterAdWatch;
        }
    }
}
