/*
 * Unity Ads provider that copies the game ID and the three placement IDs from AdSettings, then
 * runs each ad request as a coroutine on GameManager.Instance, because it is not a MonoBehaviour
 * and cannot start coroutines itself. Interstitial and rewarded requests each keep a wait
 * coroutine and a timeout coroutine in fields. Starting either one first stops the previous
 * coroutine of the same kind, and a timeout, once started, stops its wait after half a second.
 * Banner requests keep no handle.
 */
using System.Collections;
using System.Collections.Generic;
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using UnityEngine;


namespace Ixmerel.Modules.AdManagement
{
    public class UnityAdsManager : IAdProvider
    {
        /// <summary>
        /// AdManager.InitializeProvider chooses this provider for this key, and as the fallback.
        /// </summary>
        public const string providerKey = "unity-ads";

        private string gameID;
        /// <summary>
        /// Initialize sets this false whatever the settings hold.
        /// </summary>
        private bool testMode;

        private string bannerID;
        private string interstitialID;
        private string rewardedID;


        /// <summary>
        /// Handles returned by StartCoroutine, kept so a newer request or a timeout can stop the
        /// running coroutine; null until the first start.
        /// </summary>
        private Coroutine interstitialWait = null;
        private Coroutine interstitialTimeout = null;

        private Coroutine rewardedWait = null;
        private Coroutine rewardedTimeout = null;

        public UnityAdsManager()
        {
        }


        public void Initialize(AdSettings settings)
        {
            this.gameID = settings.GetGameID();
            this.testMode = false;

            this.bannerID = settings.GetBannerAdID();
            this.interstitialID = settings.GetInterstitialAdID();
            this.rewardedID = settings.GetRewardedAdID();
        }


        public string GetProviderFactoryKey()
        {
            return providerKey;
        }


        public void ShowBannerAd()
        {
            // Each call starts an independent coroutine with no handle kept, so overlapping banner
            // requests are not cancelled.
            GameManager.Instance.StartCoroutine(WaitForBannerAd());
        }

        IEnumerator WaitForBannerAd()
        {
            // Yields for one frame and ends.
            yield return null;
        }

        void BannerAdLoaded()
        {
        }


        public void ShowInterstitialAd()
        {
            StartInterstitialWait();
        }
        void StartInterstitialWait()
        {
            // Stopping first leaves only the latest request's coroutine running; the handle is not
            // reset to null after stopping.
            StopInterstitialWait();
            this.interstitialWait = GameManager.Instance.StartCoroutine(WaitForInterstitialAd());
        }

        void StopInterstitialWait()
        {
            if (this.interstitialWait != null)
            {
                GameManager.Instance.StopCoroutine(this.interstitialWait);
            }
        }

        void StartInterstitialTimeout()
        {
            StopInterstitialTimeout();
            // WaitForSeconds counts scaled time, so the 0.5 second timeout stretches or shrinks
            // with Time.timeScale.
            this.interstitialTimeout = GameManager.Instance.StartCoroutine(TimeoutInterstitial(0.5f));
        }

        void StopInterstitialTimeout()
        {
            if (this.interstitialTimeout != null)
            {
                GameManager.Instance.StopCoroutine(this.interstitialTimeout);
            }
        }

        IEnumerator TimeoutInterstitial(float timeout)
        {
            yield return new WaitForSeconds(timeout);

            // Cancels the wait if it is still running when the timeout expires; the trailing yield
            // adds one more frame before the coroutine ends.
            StopInterstitialWait();
            yield return null;
        }

        IEnumerator WaitForInterstitialAd()
        {
            yield return null;
        }

        void InsterstitialAdFinished()
        {
        }


        public void ShowRewardedAd()
        {
            StartRewardedWait();
        }

        IEnumerator WaitForRewardedAd()
        {
            yield return null;
        }

        void StartRewardedWait()
        {
            // Same replace-the-previous rule as the interstitial wait: the older rewarded wait is
            // stopped before the new one starts.
            StopRewardedWait();
            this.rewardedWait = GameManager.Instance.StartCoroutine(WaitForRewardedAd());
        }

        void StopRewardedWait()
        {
            if (this.rewardedWait != null)
            {
                GameManager.Instance.StopCoroutine(this.rewardedWait);
            }
        }

        void StartRewardedTimeout()
        {
            StopRewardedTimeout();
            // Half a second of scaled time, as with the interstitial timeout.
            this.rewardedTimeout = GameManager.Instance.StartCoroutine(TimeoutRewarded(0.5f));
        }

        void StopRewardedTimeout()
        {
            if (this.rewardedTimeout != null)
            {
                GameManager.Instance.StopCoroutine(this.rewardedTimeout);
            }
        }

        IEnumerator TimeoutRewarded(float timeout)
        {
            yield return new WaitForSeconds(timeout);

            // Cancels the rewarded wait if it outlasts the timeout.
            StopRewardedWait();
            yield return null;
        }

        void RewardedAdFinished()
        {
        }
    }
}
