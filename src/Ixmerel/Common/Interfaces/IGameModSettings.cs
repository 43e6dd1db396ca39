/*
 * Settings for IGameModManager: the supported currencies plus integers for interstitial ad
 * frequency, retry-screen wait in seconds and the reward multiplier after an ad.
 */
using Ixmerel.Common.ContentItems;
using System.Collections.Generic;
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public interface IGameModSettings
    {
        List<CurrencyContentItem> GetSupportedCurrencies();
        int GetInterstitialAdFrequency();

        int GetRetryScreenWaitingSeconds();
        int GetRewardMultiplierAfterAdWatch();
    }
}
