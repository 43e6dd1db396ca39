/*
 * UI module that routes UI events to OnEventSent subscribers registered for each event type. It
 * also opens popups by name and drives the retry and result screens, including multiplying and
 * collecting rewards.
 */
using Ixmerel.Common;
using Ixmerel.Common.ContentItems;
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public enum UIEventType
    {
        /// <summary>
        /// None is 0, the default value of an unassigned UIEventType.
        /// </summary>
        None,
        
        OnSettingsButtonClicked,
        OnSoundButtonClicked,
        OnVibrationButtonClicked,
        OnGDPRButtonClicked,
        OnNoAdsButtonClicked,
        OnRestorePurchaseButtonClicked,
        OnShopButtonClicked,
        OnGiftButtonClicked,
        OnChallangesButtonClicked,
        OnRankingButtonClicked,
        OnOpenPopup
    }

    public delegate void OnEventSent(string[] eventData);
    public interface IUIManager : IModule<IUISettings>
    {
        void SubscribeUIEvent(UIEventType eventType, OnEventSent callback);
        void UnsubscribeUIEvent(UIEventType eventType, OnEventSent callback);

        void DispatchUIEvent(UIEventType eventType, string[] eventData = null);
        void OpenPopupPageByName(string popupName);
        void ShowRetryScreen(int score);
        RewardContentItem GetRewardItem(int rewardContentItemID);
        /// <summary>
        /// rewardContentItemID is the same kind of ID that GetRewardItem resolves to a
        /// RewardContentItem.
        /// </summary>
        void ShowResultScreen(int score, int rewardAmount, int rewardContentItemID, bool success, bool rewardedWatched, bool skip);
        void MultiplyReward(int multiplier);
        void CollectReward();
    }
}
