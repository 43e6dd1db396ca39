/*
 * Front for showing ads. Initialize takes the settings, picks a provider by the provider factory
 * key and initializes it, and the Show methods forward to that provider. Callers join or leave
 * three finish events through the Subscribe and Unsubscribe methods, and the On...Finished methods
 * raise those events when invoked. Initialize must run before any Show call, because adProvider is
 * null until then.
 */
using Ixmerel.Common.Interfaces;
using UnityEngine;


namespace Ixmerel.Modules.AdManagement
{
    //Interface to ad service so teh rest of the game can use it
    // whatever providers need be implemnented behind it
    public class AdManager : IAdManager, IModule<IAdSettings>
    {

        public event OnBannerAdFinished bannerAdListeners;
        public event OnRewardedAdFinished rewardedAdListeners;
        public event OnInterstitialAdFinished interstitialAdListeners;


        /// <summary>
        /// Kept as the concrete AdSettings because the providers' Initialize takes that type; the
        /// cast in Initialize throws InvalidCastException for any other IAdSettings implementation.
        /// </summary>
        AdSettings settings;
        private IAdProvider adProvider;

        public AdManager()
        {
        }

        void InitializeProvider()
        {
            // A null or unrecognised key falls back to Unity Ads.
            switch (settings.GetProviderFactoryKey())
            {
                // The case labels are the providers' own providerKey constants, so changing one
                // changes which settings value selects that provider.
                case UnityAdsManager.providerKey:
                    this.adProvider = new UnityAdsManager();
                    break;
                case GoogleAdsProvider.providerKey:
                    this.adProvider = new GoogleAdsProvider();
                    break;
                default:
                    this.adProvider = new UnityAdsManager();
                    break;
            }

            // Each call builds a new provider, so calling Initialize again replaces the previous
            // one.
            this.adProvider.Initialize(settings);
        }


        public void Initialize(IAdSettings settings)
        {
            this.settings = (AdSettings)settings;

            InitializeProvider();
        }

        /// <summary>
        /// Empty: this module does no work once the other modules have loaded.
        /// </summary>
        public void OnModulesLoaded()
        {
        }

        public void ShowBannerAd()
        {
            // Throws NullReferenceException if Initialize has not run yet.
            this.adProvider.ShowBannerAd();
        }

        public void ShowInterstitialAd()
        {
            this.adProvider.ShowInterstitialAd();
        }

        public void ShowRewardedAd()
        {
            this.adProvider.ShowRewardedAd();
        }

        /// <summary>
        /// Empty: ads need no per-frame work here.
        /// </summary>
        public void Update(float deltaTime)
        {
        }

        public void OnInterstitialAdFinished(bool success)
        {
            // Raised only when someone has subscribed; a handler that throws stops the handlers
            // after it in the list.
            if (this.interstitialAdListeners != null && this.interstitialAdListeners.GetInvocationList().Length > 0)
            {
                this.interstitialAdListeners(success);
            }
        }

        public void OnRewardedAdFinished(bool success)
        {
            if (this.rewardedAdListeners != null && this.rewardedAdListeners.GetInvocationList().Length > 0)
            {
                this.rewardedAdListeners(string.Empty);
            }
        }

        public void OnBannerAdFinished(bool success)
        {
            if (this.bannerAdListeners != null && this.bannerAdListeners.GetInvocationList().Length > 0)
            {
                this.bannerAdListeners(success);
            }
        }

        public void SubscribeRewardedAdFinish(OnRewardedAdFinished callback)
        {
            // Subscribing the same callback twice makes it run twice; each Unsubscribe removes one
            // occurrence.
            this.rewardedAdListeners += callback;
        }

        public void SubscribeInterstitialAdFinish(OnInterstitialAdFinished callback)
        {
            this.interstitialAdListeners += callback;
        }

        public void SubscribeBannerAdFinish(OnBannerAdFinished callback)
        {
            this.bannerAdListeners += callback;
        }

        public void UnsubscribeRewardedAdFinish(OnRewardedAdFinished callback)
        {
            this.rewardedAdListeners -= callback;
        }

        public void UnsubscribeInterstitialAdFinish(OnInterstitialAdFinished callback)
        {
            this.interstitialAdListeners -= callback;
        }

        public void UnsubscribeBannerAdFinish(OnBannerAdFinished callback)
        {
            this.bannerAdListeners -= callback;
        }

        public IAdSettings GetSettings()
        {
            // Null before Initialize.
            return this.settings;
        }
    }
}
