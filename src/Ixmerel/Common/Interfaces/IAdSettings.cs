/*
 * Supplies the game ID and the interstitial, rewarded and banner ad IDs as strings.
 */
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public interface IAdSettings
    {
        string GetGameID();
        string GetInterstitialAdID();
        string GetRewardedAdID();
        string GetBannerAdID();
    }
}
