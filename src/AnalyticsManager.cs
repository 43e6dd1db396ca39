/*
 * Sends game, settings and ad events to two analytics back ends, GameAnalytics and Firebase
 * Analytics, and writes a console line with a "[TRACK]" prefix for each one. Start calls
 * Initialize. Initialize sets up GameAnalytics and then registers handlers with GameManager's
 * event and UI managers and with AdmobManager's rewarded and interstitial hooks. Level and
 * settings handlers read values from string arrays. Rewarded-ad handlers pick a per-reward method
 * from a context string. Each final method sends a colon-separated design event to GameAnalytics
 * and the matching underscore-separated event name to Firebase.
 */
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using Firebase.Analytics;
using GameAnalyticsSDK;
using System;
using UnityEngine;

/// <summary>
/// Deriving from GenericSingletonClass makes AnalyticsManager.Instance find this component or
/// create it on a new GameObject.
/// </summary>
public class AnalyticsManager : GenericSingletonClass<AnalyticsManager>
{
    void Start()
    {
        Initialize();        
    }

    void Initialize()
    {
        Debug.Log("[TRACK] AnalyticsManager Initialize");

        // GameAnalytics is initialized before any handler is registered, so no event can reach the
        // SDK before initialization.
        GameAnalytics.Initialize();

        // Subscribe

        GameManager.Instance.GameEventManager.SubscribeGameEvent(GameEventType.OnLevelStarted, TrackLevelStart);
        // Level handlers read entries 0 and 1 of the array as level and progression, so every
        // publisher of these events must supply at least two entries.
        GameManager.Instance.GameEventManager.SubscribeGameEvent(GameEventType.OnLevelPassed, TrackLevelComplete);
        GameManager.Instance.GameEventManager.SubscribeGameEvent(GameEventType.OnLevelFailed, TrackLevelFail);

        // Sound and vibration handlers read entry 0 as a boolean string. The privacy-settings
        // handler ignores its array.
        GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnSoundButtonClicked, TrackSettingsSoundClick);
        GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnVibrationButtonClicked, TrackSettingsVibrationClick);
        GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnGDPRButtonClicked, TrackSettingsGDPRClick);

        // Rewarded-ad hooks pass a context string that chooses the reward-specific event.
        // Interstitial hooks pass a bool instead.
        AdmobManager.Instance.SubscribeRewardedAdImpression(TrackRewardedAdImpression);
        AdmobManager.Instance.SubscribeRewardedAdClicked(TrackRewardedAdClick);
        AdmobManager.Instance.SubscribeRewardedAdDismissed(TrackRewardedAdDismiss);
        AdmobManager.Instance.SubscribeRewardedAdRewarded(TrackRewardedAdReward);

        AdmobManager.Instance.SubscribeInterstitialAdImpression(TrackInterstitialAdImpression);
        AdmobManager.Instance.SubscribeInterstitialAdClicked(TrackInterstitialAdClick);
        AdmobManager.Instance.SubscribeInterstitialAdDismissed(TrackInterstitialAdDismiss);
    }

    /// <summary>
    /// Convert.ToInt32 throws FormatException on non-numeric text, and the indexing throws if there
    /// are fewer than two entries. A null entry becomes 0. For example, {"3","40"} produces the
    /// GameAnalytics progression "Level_3" with score 40 and the Firebase level_start event with
    /// level=3 and score=40.
    /// </summary>
    void TrackLevelStart(string[] eventData)
    {
        int level = Convert.ToInt32(eventData[0]);
        int progression = Convert.ToInt32(eventData[1]);

        Debug.Log("[TRACK] TrackLevelStart: level=" + level + " score=" + progression);

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level_" + level.ToString(), progression);

        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventLevelStart,
            new Parameter(FirebaseAnalytics.ParameterLevel, level),
            new Parameter(FirebaseAnalytics.ParameterScore, progression)
        );
    }

    /// <summary>
    /// A completed level is reported to Firebase as the standard level-up event, with the same
    /// level and score parameters as the start event.
    /// </summary>
    void TrackLevelComplete(string[] eventData)
    {
        int level = Convert.ToInt32(eventData[0]);
        int progression = Convert.ToInt32(eventData[1]);

        Debug.Log("[TRACK] TrackLevelComplete: level=" + level + " score=" + progression);

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level_" + level.ToString(), progression);

        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventLevelUp,
            new Parameter(FirebaseAnalytics.ParameterLevel, level),
            new Parameter(FirebaseAnalytics.ParameterScore, progression)
        );
    }

    /// <summary>
    /// A failure is reported to Firebase as the standard level-end event. Progression goes under
    /// the custom parameter name "Progression", not the standard score parameter.
    /// </summary>
    void TrackLevelFail(string[] eventData)
    {
        int level = Convert.ToInt32(eventData[0]);
        int progression = Convert.ToInt32(eventData[1]);

        Debug.Log("[TRACK] TrackLevelFail: level=" + level + " progression=" + progression);

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Level_" + level.ToString(), progression);

        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventLevelEnd,
            new Parameter(FirebaseAnalytics.ParameterLevel, level),
            new Parameter("Progression", progression)
        );
    }

    /// <summary>
    /// Records Cash earned as a source flow, with GameAnalytics item type "GamePlay" and item id
    /// "Progression". For example, amount 50 appears in both back ends as 50 Cash from
    /// "Progression".
    /// </summary>
    void TrackResourceProgression(int amount)
    {
        Debug.Log("[TRACK] TrackResourceProgression: amount=" + amount);

        GameAnalytics.NewResourceEvent(
            GAResourceFlowType.Source,
            "Cash",
            amount,
            "GamePlay",
            "Progression"
        );

        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventEarnVirtualCurrency,
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Cash"),
            new Parameter(FirebaseAnalytics.ParameterQuantity, amount),
            new Parameter(FirebaseAnalytics.ParameterSource, "Progression")
        );
    }

    /// <summary>
    /// Records Cash earned from ads. GameAnalytics gets item type "Advertising" and item id
    /// "RewardedAd", while Firebase gets only "Advertising" as its source.
    /// </summary>
    void TrackResourceAd(int amount)
    {
        Debug.Log("[TRACK] TracResourceAd: amount=" + amount);

        GameAnalytics.NewResourceEvent(
            GAResourceFlowType.Source,
            "Cash",
            amount,
            "Advertising",
            "RewardedAd"
        );

        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventEarnVirtualCurrency,
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Cash"),
            new Parameter(FirebaseAnalytics.ParameterQuantity, amount),
            new Parameter(FirebaseAnalytics.ParameterSource, "Advertising")
        );
    }    

    /// <summary>
    /// Matching is exact and case-sensitive. Only "ExtraCoin" and "ExtraLife" are tracked. Any
    /// other value, including null, falls to default and is only written to the console. The
    /// "ExtraCoin" context leads to events named with "ExtraCoins".
    /// </summary>
    void TrackRewardedAdImpression(string context)
    {
        switch (context)
        {
            case "ExtraCoin":
                TrackRewardedAdExtraCoinsImpression();
                break;
            case "ExtraLife":
                TrackRewardedAdExtraLifeImpression();
                break;
            default:
                Debug.Log("[TRACK] TrackRewardedAdImpression: Unsupported context");
                break;
        }
    }

    /// <summary>
    /// Uses the same two context keys as the impression handler. Any other context sends nothing.
    /// </summary>
    void TrackRewardedAdClick(string context)
    {
        switch (context)
        {
            case "ExtraCoin":
                TrackRewardedAdExtraCoinsClick();
                break;
            case "ExtraLife":
                TrackRewardedAdExtraLifeClick();
                break;
            default:
                Debug.Log("[TRACK] TrackRewardedAdClick: Unsupported context");
                break;
        }
    }

    /// <summary>
    /// Uses the same two context keys. A dismiss is tracked separately from a reward, so closing an
    /// ad without being rewarded still shows up here.
    /// </summary>
    void TrackRewardedAdDismiss(string context)
    {
        switch (context)
        {
            case "ExtraCoin":
                TrackRewardedAdExtraCoinsDismiss();
                break;
            case "ExtraLife":
                TrackRewardedAdExtraLifeDismiss();
                break;
            default:
                Debug.Log("[TRACK] TrackRewardedAdDismiss: Unsupported context");
                break;
        }
    }

    /// <summary>
    /// Uses the same two context keys. This reward event is the only one that marks a completed
    /// rewarded view for each reward type.
    /// </summary>
    void TrackRewardedAdReward(string context)
    {
        switch (context)
        {
            case "ExtraCoin":
                TrackRewardedAdExtraCoinsReward();
                break;
            case "ExtraLife":
                TrackRewardedAdExtraLifeReward();
                break;
            default:
                Debug.Log("[TRACK] TrackRewardedAdReward: Unsupported context");
                break;
        }
    }

    /// <summary>
    /// GameAnalytics design events use colons to form a hierarchy of levels. Firebase event names
    /// allow only letters, digits and underscores, so the same path is joined with underscores.
    /// </summary>
    void TrackRewardedAdExtraCoinsImpression()
    {
        Debug.Log("[TRACK] TrackRewardedAdExtraCoinsImpression");

        GameAnalytics.NewDesignEvent("Ad:Rewarded:ExtraCoins:Impression");
        FirebaseAnalytics.LogEvent("Ad_Rewarded_ExtraCoins_Impression");
    }

    void TrackRewardedAdExtraCoinsClick()
    {
        Debug.Log("[TRACK] TrackRewardedAdExtraCoinsClick");

        GameAnalytics.NewDesignEvent("Ad:Rewarded:ExtraCoins:Click");
        FirebaseAnalytics.LogEvent("Ad_Rewarded_ExtraCoins_Click");
    }

    void TrackRewardedAdExtraCoinsDismiss()
    {
        Debug.Log("[TRACK] TrackRewardedAdExtraCoinsDismiss");

        GameAnalytics.NewDesignEvent("Ad:Rewarded:ExtraCoins:Dismiss");
        FirebaseAnalytics.LogEvent("Ad_Rewarded_ExtraCoins_Dismiss");
    }

    void TrackRewardedAdExtraCoinsReward()
    {
        Debug.Log("[TRACK] TrackRewardedAdExtraCoinsReward");

        GameAnalytics.NewDesignEvent("Ad:Rewarded:ExtraCoins:Reward");
        FirebaseAnalytics.LogEvent("Ad_Rewarded_ExtraCoins_Reward");
    }

    void TrackRewardedAdExtraLifeImpression()
    {
        Debug.Log("[TRACK] TrackRewardedAdExtraLifeImpression");

        GameAnalytics.NewDesignEvent("Ad:Rewarded:ExtraLife:Impression");
        FirebaseAnalytics.LogEvent("Ad_Rewarded_ExtraLife_Impression");
    }

    void TrackRewardedAdExtraLifeClick()
    {
        Debug.Log("[TRACK] TrackRewardedAdExtraLifeClick");

        GameAnalytics.NewDesignEvent("Ad:Rewarded:ExtraLife:Click");
        FirebaseAnalytics.LogEvent("Ad_Rewarded_ExtraLife_Click");
    }

    void TrackRewardedAdExtraLifeDismiss()
    {
        Debug.Log("[TRACK] TrackRewardedAdExtraLifeDismiss");

        GameAnalytics.NewDesignEvent("Ad:Rewarded:ExtraLife:Dismiss");
        FirebaseAnalytics.LogEvent("Ad_Rewarded_ExtraLife_Dismiss");
    }

    void TrackRewardedAdExtraLifeReward()
    {
        Debug.Log("[TRACK] TrackRewardedAdExtraLifeReward");

        GameAnalytics.NewDesignEvent("Ad:Rewarded:ExtraLife:Reward");
        FirebaseAnalytics.LogEvent("Ad_Rewarded_ExtraLife_Reward");
    }

    /// <summary>
    /// The bool argument does not change which event is sent, and the "Standard" level is fixed for
    /// all interstitials.
    /// </summary>
    void TrackInterstitialAdImpression(bool success)
    {
        Debug.Log("[TRACK] TrackInterstitialAdImpression");

        GameAnalytics.NewDesignEvent("Ad:Interstitial:Standard:Impression");
        FirebaseAnalytics.LogEvent("Ad_Interstitial_Standard_Impression");
    }

    void TrackInterstitialAdClick(bool success)
    {
        Debug.Log("[TRACK] TrackInterstitialAdClick");

        GameAnalytics.NewDesignEvent("Ad:Interstitial:Standard:Click");
        FirebaseAnalytics.LogEvent("Ad_Interstitial_Standard_Click");
    }

    void TrackInterstitialAdDismiss(bool success)
    {
        Debug.Log("[TRACK] TrackInterstitialAdDismiss"); 

        GameAnalytics.NewDesignEvent("Ad:Interstitial:Standard:Dismiss");
        FirebaseAnalytics.LogEvent("Ad_Interstitial_Standard_Dismiss");
    }

    /// <summary>
    /// Convert.ToBoolean accepts "True" or "False" in any letter case and throws FormatException on
    /// other text. A null entry becomes false. For example, {"True"} sends
    /// Settings:Vibration:On:Click.
    /// </summary>
    void TrackSettingsVibrationClick(string[] eventData)
    {
        bool status = Convert.ToBoolean(eventData[0]);

        Debug.Log("[TRACK] TrackSettingsVibrationClick: status=" + status);

        if (status)
        {
            GameAnalytics.NewDesignEvent("Settings:Vibration:On:Click");
            FirebaseAnalytics.LogEvent("Settings_Vibration_On_Click");
        }
        else
        {
            GameAnalytics.NewDesignEvent("Settings:Vibration:Off:Click");
            FirebaseAnalytics.LogEvent("Settings_Vibration_Off_Click");
        } 
    }

    /// <summary>
    /// Parses the value the same way as the vibration handler. {"false"} sends
    /// Settings:Sound:Off:Click.
    /// </summary>
    void TrackSettingsSoundClick(string[] eventData)
    {
        bool status = Convert.ToBoolean(eventData[0]);

        Debug.Log("[TRACK] TrackSettingsSoundClick: status=" + status);

        if (status)
        {
            GameAnalytics.NewDesignEvent("Settings:Sound:On:Click");
            FirebaseAnalytics.LogEvent("Settings_Sound_On_Click");
        }
        else
        {
            GameAnalytics.NewDesignEvent("Settings:Sound:Off:Click");
            FirebaseAnalytics.LogEvent("Settings_Sound_Off_Click");
        }
    }

    /// <summary>
    /// The event array is not read, so every call sends the same view event.
    /// </summary>
    void TrackSettingsGDPRClick(string[] eventData)
    {
        Debug.Log("[TRACK] TrackSettingsGDPRClick");

        GameAnalytics.NewDesignEvent("Settings:GDPR:View:Click");
        FirebaseAnalytics.LogEvent("Settings_GDPR_View_Click");
    }

    /// <summary>
    /// Takes no arguments and sends the fixed banner click events to both back ends.
    /// </summary>
    void TrackBannerClick()
    {
        Debug.Log("[TRACK] TrackBannerClick");

        GameAnalytics.NewDesignEvent("Ad:Banner:View:Click");
        FirebaseAnalytics.LogEvent("Ad_Banner_View_Click");
    }
}
