/*
 * Declares callback delegates for interstitial, rewarded and banner ad events, and the ad module
 * contract built on IModule with IAdSettings. Callers request an ad through a Show method and
 * learn the result by subscribing a finish callback. Interstitial and banner delegates take a
 * success flag, while rewarded delegates take a context string.
 */
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public delegate void OnInterstitialAdImpression(bool success);
    public delegate void OnInterstitialAdClicked(bool success);
    public delegate void OnInterstitialAdDismissed(bool success);
    public delegate void OnInterstitialAdFinished(bool success);

    public delegate void OnRewardedAdImpression(string context);
    public delegate void OnRewardedAdClicked(string context);
    public delegate void OnRewardedAdDismissed(string context);
    public delegate void OnRewardedAdRewarded(string context);
    public delegate void OnRewardedAdFinished(string context);

    public delegate void OnBannerAdClicked(bool success);
    public delegate void OnBannerAdFinished(bool success);
    public interface IAdManager : IModule<IAdSettings>
    {
        void ShowInterstitialAd();
        void ShowRewardedAd();
        void ShowBannerAd();

        /// <summary>
        /// These finish notifications take a bool success for all three kinds, unlike the rewarded
        /// finish delegate, which carries a string context.
        /// </summary>
        void OnInterstitialAdFinished(bool success);
        void OnRewardedAdFinished(bool success);
        void OnBannerAdFinished(bool success);

        void SubscribeRewardedAdFinish(OnRewardedAdFinished callback);
        void SubscribeInterstitialAdFinish(OnInterstitialAdFinished callback);
        void SubscribeBannerAdFinish(OnBannerAdFinished callback);

        void UnsubscribeRewardedAdFinish(OnRewardedAdFinished callback);
        void UnsubscribeInterstitialAdFinish(OnInterstitialAdFinished callback);
        void UnsubscribeBannerAdFinish(OnBannerAdFinished callback);
    }
}
