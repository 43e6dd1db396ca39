/*
 * Loads, shows and reloads interstitial, rewarded video and banner ads through the Google Mobile
 * Ads SDK, and passes ad events on to subscribed listeners. Start initializes the SDK and AppLovin
 * mediation, then asks for the first interstitial and rewarded loads with a 5 second delay. Each
 * request method returns early while an ad of its kind is loaded or loading. A nonzero coolOff
 * defers the request through a coroutine that calls it again with 0. SDK callbacks clear the
 * loading flags, and a failed load or a closed ad schedules a new request after 3 seconds, so that
 * after the first load each format tries to keep one ad ready. Rewarded events carry the context
 * string given to ShowRewardedAd, while interstitial and banner events always carry true.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdmobManager : GenericSingletonClass<AdmobManager> {

    #region Event Listner & Triggers

    /// <summary>
    /// Rewarded events are raised with rewardedAdContext as their argument, so listeners receive
    /// whatever string the last ShowRewardedAd call stored there.
    /// </summary>
    public event Ixmerel.Common.Interfaces.OnRewardedAdImpression rewardedAdImpressionListeners;
    public event Ixmerel.Common.Interfaces.OnRewardedAdClicked rewardedAdClickedListeners;
    public event Ixmerel.Common.Interfaces.OnRewardedAdDismissed rewardedAdDismissedListeners;
    public event Ixmerel.Common.Interfaces.OnRewardedAdRewarded rewardedAdRewardedListeners;

    /// <summary>
    /// The handlers in this class raise interstitial events only with true.
    /// </summary>
    public event Ixmerel.Common.Interfaces.OnInterstitialAdImpression interstitialAdImpressionListeners;
    public event Ixmerel.Common.Interfaces.OnInterstitialAdClicked interstitialAdClickedListeners;
    public event Ixmerel.Common.Interfaces.OnInterstitialAdDismissed interstitialAdDismissedListeners;

    /// <summary>
    /// Raised only when a banner click makes the user leave the application, not when the banner
    /// opens.
    /// </summary>
    public event Ixmerel.Common.Interfaces.OnBannerAdClicked bannerAdClickedListeners;

    #endregion

    #region Admob

    /// <summary>
    /// interstitialAd is replaced by a new object on each fresh load, while rewardedAd is set once
    /// to the SDK's shared instance and reused for every load.
    /// </summary>
    private InterstitialAd interstitialAd;
    private RewardBasedVideoAd rewardedAd;
    private BannerView bannerAd;

    /// <summary>
    /// These loading flags are set right after LoadAd and cleared only by the loaded or failed
    /// handlers. While a flag is true, any further request of that kind returns at its guard.
    /// </summary>
    bool interstitialAdLoading = false;
    /// <summary>
    /// Set when a show actually starts and set to null when a show is refused. It is not reset on
    /// close, so it keeps its value until the next ShowRewardedAd call.
    /// </summary>
    private string rewardedAdContext;
    bool rewardedAdLoading = false;
    bool rewardGained = false;

    private string appId = "YOUR_ADMOB_APP_ID";
    private string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private string rewardedAdUnitId = "YOUR_REWARDED_AD_UNIT_ID";
    private string bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";

    /// <summary>
    /// Added to every AdRequest built in this class, for all three ad formats.
    /// </summary>
    private string testDeviceId = "YOUR_TEST_DEVICE_ID";
    

    /// <summary>
    /// Unity calls Start once before the first frame, so the SDK is set up as soon as the singleton
    /// becomes active.
    /// </summary>
    void Start()
    {
        Initialize();
    }
    
    private void Initialize()
    {
        // The SDK is initialized before any load, and the first loads are also held back 5 seconds
        // by their coolOff.
        MobileAds.Initialize(appId);
        GoogleMobileAds.Api.Mediation.AppLovin.AppLovin.Initialize();

        // With 5, each call only starts a wait coroutine. The actual loads happen about 5 seconds
        // later, through calls made with 0.
        RequestInterstitialAd(5);
        RequestRewardedAd(5);
    }
    
    #region Interstitial

    /// <summary>
    /// Example: a call with 3 while nothing is loaded or loading starts WaitForInterstitial, which
    /// waits 3 seconds and then calls again with 0. That second call checks the guard again and
    /// loads only if no other request has started in the meantime.
    /// </summary>
    public void RequestInterstitialAd(int coolOff)
    {
        
        if ((interstitialAd != null && interstitialAd.IsLoaded()) || interstitialAdLoading)
        {
            Debug.Log("[ADSERVICE] Interstitial Ad loaded or currently loading");
            return;
        }

        // This check comes after the guard, so a delay is scheduled only when no ad is loaded or
        // loading at the time of the call.
        if (coolOff != 0)
        {
            StartCoroutine(WaitForInterstitial(coolOff));
            return;
        }

        Debug.Log("[ADMOB] RequestInterstitialAd");

        // The old ad object is destroyed before the field points to a new one, so only one
        // interstitial object is held at a time.
        if(interstitialAd != null)
        {
            interstitialAd.Destroy();
        }

        // Handlers are attached to each new object, because the previous object, with its
        // subscriptions, was just destroyed.
        interstitialAd = new InterstitialAd(interstitialAdUnitId);

        // Called when an ad request has successfully loaded.
        interstitialAd.OnAdLoaded += HandleInterstitialAdLoaded;
        // Called when an ad request failed to load.
        interstitialAd.OnAdFailedToLoad += HandleInterstitialAdFailedToLoad;
        // Called when an ad is shown.
        interstitialAd.OnAdOpening += HandleInterstitialAdOpened;
        // Called when the ad is closed.
        interstitialAd.OnAdClosed += HandleInterstitialAdClosed;
        // Called when the ad click caused the user to leave the application.
        interstitialAd.OnAdLeavingApplication += HandleInterstitialAdLeavingApplication;

        AdRequest request = new AdRequest.Builder().AddTestDevice(testDeviceId).Build();
        // Load the interstitial with the request.
        interstitialAd.LoadAd(request);
        // Set after LoadAd is issued, which blocks repeat requests until
        // HandleInterstitialAdLoaded or HandleInterstitialAdFailedToLoad clears it.
        interstitialAdLoading = true;
    }

    /// <summary>
    /// Waits coolOff seconds of Unity's scaled game time, then requests with 0 so that no further
    /// delay is added.
    /// </summary>
    System.Collections.IEnumerator WaitForInterstitial(int coolOff)
    {
        Debug.Log("[ADMOB] Delaying Interstitial Ad request for " + coolOff + " seconds");
        yield return new WaitForSeconds(coolOff);
        RequestInterstitialAd(0);
    }

    /// <summary>
    /// When no ad is ready, this only logs. It does not start a load; reloading is left to the
    /// closed and failed handlers.
    /// </summary>
    public void ShowInterstitialAd()
    {
        Debug.Log("[ADMOB] ShowInterstitialAd");
        
        if (interstitialAd != null && interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }
        else
        {
            Debug.Log("[ADMOB] Interstitial Ad is not ready");
        }
    }

    #endregion

    #region Rewarded

    /// <summary>
    /// Same guard, delay and flag pattern as RequestInterstitialAd. Because the rewarded object is
    /// the SDK's single shared instance, it is neither destroyed nor recreated here.
    /// </summary>
    public void RequestRewardedAd(int coolOff)
    {
        if ((rewardedAd != null && rewardedAd.IsLoaded()) || rewardedAdLoading)
        {
            Debug.Log("[ADSERVICE] Rewarded Ad loaded or currently loading");
            return;
        }

        if (coolOff != 0)
        {
            StartCoroutine(WaitForRewardedAd(coolOff));
            return;
        }

        Debug.Log("[ADMOB] RequestRewardedAd");

        // Handlers are attached only the first time the field is null. Later loads reuse the
        // instance without adding them again, so each event is handled once.
        if(rewardedAd == null)
        {
            rewardedAd = RewardBasedVideoAd.Instance;

            // Called when an ad request has successfully loaded.
            rewardedAd.OnAdLoaded += HandleRewardedAdLoaded;
            // Called when an ad request failed to load.
            rewardedAd.OnAdFailedToLoad += HandleRewardedAdFailedToLoad;
            // Called when an ad is shown.
            rewardedAd.OnAdOpening += HandleRewardedAdOpened;
            // Called when the ad starts to play.
            rewardedAd.OnAdStarted += HandleRewardedAdStarted;
            // Called when the user should be rewarded for watching a video.
            rewardedAd.OnAdRewarded += HandleRewardedAdRewarded;
            // Called when the ad is closed.
            rewardedAd.OnAdClosed += HandleRewardedAdClosed;
            // Called when the ad click caused the user to leave the application.
            rewardedAd.OnAdLeavingApplication += HandleRewardedAdLeftApplication;
        }

        // For rewarded video, the unit id is given with each load and not when the object is
        // built.
        AdRequest request = new AdRequest.Builder().AddTestDevice(testDeviceId).Build();
        // Load the rewarded ad with the request.
        rewardedAd.LoadAd(request, rewardedAdUnitId);
        rewardedAdLoading = true;
    }

    System.Collections.IEnumerator WaitForRewardedAd(int coolOff)
    {
        Debug.Log("[ADMOB] Delaying Rewarded Ad request for " + coolOff + " seconds");
        yield return new WaitForSeconds(coolOff);
        RequestRewardedAd(0);
    }

    /// <summary>
    /// Lets callers check readiness before calling ShowRewardedAd. It reports the SDK's loaded
    /// state and not the loading flag.
    /// </summary>
    public bool RewardedAdReadyToShow()
    {
        if(rewardedAd != null && rewardedAd.IsLoaded())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The context is stored before Show is called, so the started, rewarded, clicked and dismissed
    /// callbacks all receive it. Without an argument it is the empty string.
    /// </summary>
    public void ShowRewardedAd(string context = "")
    {
        Debug.Log("[ADMOB] ShowRewardedAd");
        
        if (rewardedAd != null && rewardedAd.IsLoaded())
        {
            rewardedAdContext = context;
            rewardedAd.Show();
        }
        else
        {
            // A refused show clears the context, so a stale value from an earlier show is not
            // kept.
            rewardedAdContext = null;
            Debug.Log("[ADMOB] Rewarded Ad is not ready");
        }
    }

    #endregion

    public bool InterstitialAdReadyToShow()
    {
        if(interstitialAd != null && interstitialAd.IsLoaded())
        {
            return true;
        }

        return false;
    }

    #region Banner

    /// <summary>
    /// Every call sends a new load request, but the banner view and its handlers are created only
    /// when there is none.
    /// </summary>
    public void RequestAndShowBannerAd()
    {

        // Created once, with the standard banner size and anchored to the bottom of the screen.
        if (bannerAd == null)
        {
            bannerAd = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);

            // Called when an ad request has successfully loaded.
            bannerAd.OnAdLoaded += HandleBannerAdLoaded;
            // Called when an ad request failed to load.
            bannerAd.OnAdFailedToLoad += HandleBannerAdFailedToLoad;
            // Called when an ad is clicked.
            bannerAd.OnAdOpening += HandleBannerAdOpened;
            // Called when the ad is closed.
            bannerAd.OnAdClosed += HandleBannerAdClosed;
            // Called when the ad click caused the user to leave the application.
            bannerAd.OnAdLeavingApplication += HandleBannerAdLeavingApplication;
        }
        

        // Runs on every call, even when the view already exists, so each call asks for a fresh
        // banner into the same view.
        AdRequest request = new AdRequest.Builder().AddTestDevice(testDeviceId).Build();
        // Load the banner with the request.
        bannerAd.LoadAd(request);
    }

    /// <summary>
    /// The field is cleared, so a later RequestAndShowBannerAd creates a new view.
    /// </summary>
    public void DestroyBannerAd()
    {
        if (bannerAd != null)
        {
            bannerAd.Destroy();
            bannerAd = null;
        }
    }

    #endregion

    #endregion

    #region Callbacks

    #region Interstitial

    /// <summary>
    /// Clearing the flag is what lets the next request pass the guard once this ad has been shown
    /// and closed.
    /// </summary>
    void HandleInterstitialAdLoaded(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleOnAdLoaded");
        interstitialAdLoading = false;
    }

    /// <summary>
    /// The flag must be cleared before RequestInterstitialAd(3). Otherwise the guard would see a
    /// load still in progress and return, and no retry would be scheduled.
    /// </summary>
    void HandleInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("[ADMOB] HandleOnAdFailedToLoad: "+ e.Message);
        interstitialAdLoading = false;
        RequestInterstitialAd(3);
    }

    void HandleInterstitialAdOpened(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleOnAdOpened");
        // Opening the ad is what counts as an interstitial impression for listeners.
        CallbackInterstitialAdImpression(true);
    }

    void HandleInterstitialAdClosed(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleOnAdClosed");
        // Listeners are told about the dismissal before the next load is scheduled 3 seconds
        // later.
        CallbackInterstitialAdDismissed(true);
        RequestInterstitialAd(3);
    }

    void HandleInterstitialAdLeavingApplication(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleOnAdLeavingApplication");
        // A click is reported only through the leaving-application event.
        CallbackInterstitialAdClicked(true);
    }

    #endregion

    #region RewardedAd

    void HandleRewardedAdLoaded(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleRewardedAdLoaded");
        rewardedAdLoading = false;
    }

    /// <summary>
    /// As with interstitials, the flag is cleared before the retry so that RequestRewardedAd(3) is
    /// not stopped by its own guard.
    /// </summary>
    void HandleRewardedAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("[ADMOB] HandleRewardedAdFailedToLoad: "+ e.Message);
        rewardedAdLoading = false;
        RequestRewardedAd(3);
    }

    /// <summary>
    /// Opening is only logged. The rewarded impression is reported when playback starts instead.
    /// </summary>
    void HandleRewardedAdOpened(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleRewardedAdOpened");
    }

    void HandleRewardedAdStarted(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleRewardedAdStarted");
        CallbackRewardedAdImpression(rewardedAdContext);
    }

    /// <summary>
    /// Listeners receive the context of the show that earned the reward. The Reward amount and type
    /// in e are not forwarded.
    /// </summary>
    void HandleRewardedAdRewarded(object sender, Reward e)
    {
        Debug.Log("[ADMOB] HandleRewardedAdRewarded");
        rewardGained = true;
        CallbackRewardedAdRewarded(rewardedAdContext);
    }

    /// <summary>
    /// The dismissal is reported with the same context as the other events of this show, and then a
    /// new load is scheduled after 3 seconds.
    /// </summary>
    void HandleRewardedAdClosed(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleRewardedAdClosed");
        CallbackRewardedAdDismissed(rewardedAdContext);
        rewardGained = false;
        RequestRewardedAd(3);
    }

    void HandleRewardedAdLeftApplication(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleRewardedAdLeftApplication");
        CallbackRewardedAdClicked(rewardedAdContext);
    }

    #endregion

    #region Banner

    void HandleBannerAdLoaded(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleBannerAdLoaded");
    }

    /// <summary>
    /// Retries at once with no delay, through the same method, which reuses the existing view and
    /// only issues a new load.
    /// </summary>
    void HandleBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("[ADMOB] HandleBannerAdFailedToLoad: "+ e.Message);
        RequestAndShowBannerAd();
    }

    /// <summary>
    /// Banner open and close are only logged and are not passed on to listeners.
    /// </summary>
    void HandleBannerAdOpened(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleBannerAdOpened");
    }

    void HandleBannerAdClosed(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleBannerAdClosed");
    }

    /// <summary>
    /// Only this banner event reaches listeners.
    /// </summary>
    void HandleBannerAdLeavingApplication(object sender, EventArgs e)
    {
        Debug.Log("[ADMOB] HandleBannerAdLeavingApplication");
        CallbackBannerAdClicked(true);
    }

    #endregion

    #endregion

    #region API's

    /// <summary>
    /// These methods wrap the event's += and -=. Subscribing the same callback twice makes it run
    /// twice per event.
    /// </summary>
    public void SubscribeRewardedAdImpression(Ixmerel.Common.Interfaces.OnRewardedAdImpression callback)
    {
        rewardedAdImpressionListeners += callback;
    }

    public void SubscribeRewardedAdClicked(Ixmerel.Common.Interfaces.OnRewardedAdClicked callback)
    {
        rewardedAdClickedListeners += callback;
    }

    public void SubscribeRewardedAdDismissed(Ixmerel.Common.Interfaces.OnRewardedAdDismissed callback)
    {
        rewardedAdDismissedListeners += callback;
    }

    public void SubscribeRewardedAdRewarded(Ixmerel.Common.Interfaces.OnRewardedAdRewarded callback)
    {
        rewardedAdRewardedListeners += callback;
    }

    /// <summary>
    /// Removes one occurrence of the callback. Removing a callback that was never subscribed leaves
    /// the list unchanged.
    /// </summary>
    public void UnsubscribeRewardedAdImpression(Ixmerel.Common.Interfaces.OnRewardedAdImpression callback)
    {
        rewardedAdImpressionListeners -= callback;
    }

    public void UnsubscribeRewardedAdClicked(Ixmerel.Common.Interfaces.OnRewardedAdClicked callback)
    {
        rewardedAdClickedListeners -= callback;
    }

    public void UnsubscribeRewardedAdDismissed(Ixmerel.Common.Interfaces.OnRewardedAdDismissed callback)
    {
        rewardedAdDismissedListeners -= callback;
    }

    public void UnsubscribeRewardedAdRewarded(Ixmerel.Common.Interfaces.OnRewardedAdRewarded callback)
    {
        rewardedAdRewardedListeners -= callback;
    }

    public void SubscribeInterstitialAdImpression(Ixmerel.Common.Interfaces.OnInterstitialAdImpression callback)
    {
        interstitialAdImpressionListeners += callback;
    }

    public void SubscribeInterstitialAdClicked(Ixmerel.Common.Interfaces.OnInterstitialAdClicked callback)
    {
        interstitialAdClickedListeners += callback;
    }

    public void SubscribeInterstitialAdDismissed(Ixmerel.Common.Interfaces.OnInterstitialAdDismissed callback)
    {
        interstitialAdDismissedListeners += callback;
    }

    public void UnsubscribeInterstitialAdImpression(Ixmerel.Common.Interfaces.OnInterstitialAdImpression callback)
    {
        interstitialAdImpressionListeners -= callback;
    }

    public void UnsubscribeInterstitialAdClicked(Ixmerel.Common.Interfaces.OnInterstitialAdClicked callback)
    {
        interstitialAdClickedListeners -= callback;
    }

    public void UnsubscribeInterstitialAdDismissed(Ixmerel.Common.Interfaces.OnInterstitialAdDismissed callback)
    {
        interstitialAdDismissedListeners -= callback;
    }

    public void SubscribeBannerAdClicked(Ixmerel.Common.Interfaces.OnBannerAdClicked callback)
    {
        bannerAdClickedListeners += callback;
    }

    public void UnsubscribeBannerAdClicked(Ixmerel.Common.Interfaces.OnBannerAdClicked callback)
    {
        bannerAdClickedListeners -= callback;
    }

    #endregion

    #region Callback Triggers

    /// <summary>
    /// The event field is null when nobody is subscribed, and invoking null would throw, hence the
    /// check. Listeners run in the order they subscribed, and an exception in one stops the ones
    /// after it.
    /// </summary>
    void CallbackInterstitialAdImpression(bool success)
    {
        if(interstitialAdImpressionListeners != null && interstitialAdImpressionListeners.GetInvocationList().Length > 0)
        {
            interstitialAdImpressionListeners(success);
        }
    }

    void CallbackInterstitialAdClicked(bool success)
    {
        if (interstitialAdClickedListeners != null && interstitialAdClickedListeners.GetInvocationList().Length > 0)
        {
            interstitialAdClickedListeners(success);
        }
    }

    void CallbackInterstitialAdDismissed(bool success)
    {
        if (interstitialAdDismissedListeners != null && interstitialAdDismissedListeners.GetInvocationList().Length > 0)
        {
            interstitialAdDismissedListeners(success);
        }
    }

    /// <summary>
    /// Rewarded triggers pass the context string where the interstitial and banner triggers pass a
    /// bool.
    /// </summary>
    void CallbackRewardedAdImpression(string context)
    {
        if (rewardedAdImpressionListeners != null && rewardedAdImpressionListeners.GetInvocationList().Length > 0)
        {
            rewardedAdImpressionListeners(context);
        }
    }

    void CallbackRewardedAdClicked(string context)
    {
        if (rewardedAdClickedListeners != null && rewardedAdClickedListeners.GetInvocationList().Length > 0)
        {
            rewardedAdClickedListeners(context);
        }
    }

    void CallbackRewardedAdDismissed(string context)
    {
        if (rewardedAdDismissedListeners != null && rewardedAdDismissedListeners.GetInvocationList().Length > 0)
        {
            rewardedAdDismissedListeners(context);
        }
    }

    void CallbackRewardedAdRewarded(string context)
    {
        if (rewardedAdRewardedListeners != null && rewardedAdRewardedListeners.GetInvocationList().Length > 0)
        {
            rewardedAdRewardedListeners(context);
        }
    }

    void CallbackBannerAdClicked(bool success)
    {
        if (bannerAdClickedListeners != null && bannerAdClickedListeners.GetInvocationList().Length > 0)
        {
            bannerAdClickedListeners(success);
        }
    }

    #endregion
}
