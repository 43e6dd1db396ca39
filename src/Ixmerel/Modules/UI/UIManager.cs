/*
 * Game UI module. Initialize builds lookup tables from the settings and instantiates the retry
 * screen, result screen, panels, reward entry and popup on the canvas tagged MainCanvas.
 * OnModulesLoaded then matches the panels to the current GameState and follows later state
 * changes. Other code subscribes to or dispatches UIEventType events here, opens popups by name
 * and shows the retry or result screen. Initialize must run first, because every table and screen
 * reference is created there.
 */
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.ContentItems;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Ixmerel.Common.Utils;

namespace Ixmerel.Modules.UI
{
    public class UIManager : IUIManager, IModule<IUISettings>
    {
        /// <summary>
        /// Holds one UIEvent per supported type. Subscribing, unsubscribing or dispatching a type
        /// not listed in the settings throws KeyNotFoundException from the indexer.
        /// </summary>
        private Dictionary<UIEventType, UIEvent> uiEventCache;
        private Dictionary<string, PopupPageContentItem> popupNameCache;
        private Dictionary<int, RewardContentItem> rewardsIDCache;

        private UISettings settings;
        private UIPopup popup;
        private UIRetryScreen retryScreen;
        private UIResultScreen resultScreen;
        private UIRewardEntry rewardEntry;

        private UINavigationTarget[] navigationTargets;
        
        /// <summary>
        /// Shows each panel whose visibleStates include the state and hides every other panel.
        /// </summary>
        private void SwitchToState(GameState state)
        {
            foreach (UINavigationTarget panel in navigationTargets)
            {
                if (panel.visibleStates.Contains<GameState>(state))
                {
                    panel.ShowUI();
                }
                else
                {
                    panel.HideUI();
                }
            }
        }

        public void SubscribeUIEvent(UIEventType eventType, OnEventSent callback)
        {
            // Uses UIEvent's operator +, which changes the stored instance and assigns that same
            // instance back.
            uiEventCache[eventType] += callback;
        }

        public void UnsubscribeUIEvent(UIEventType eventType, OnEventSent callback)
        {
            uiEventCache[eventType] -= callback;
        }

        public void DispatchUIEvent(UIEventType eventType, string[] eventData = null)
        {
             uiEventCache[eventType].Dispatch(eventData);
        }

        public void OpenPopupPageByName(string popupName)
        {
            // An unknown name is ignored and leaves the current popup open.
            if (popupNameCache.ContainsKey(popupName))
            {
                PopupPageContentItem element = popupNameCache[popupName];
                // The existing popup is replaced rather than a second one being stacked over it.
                UnityEngine.Object.Destroy(popup.gameObject);

                var canvas = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<Canvas>();
                Transform transform = canvas.transform;

                // A page's own CustomPrefab takes priority over the shared popup prefab from the
                // settings.
                GameObject popupPrefab = element.CustomPrefab != null ? element.CustomPrefab : settings.GetPopupPrefab();
                GameObject popupGO = UnityEngine.Object.Instantiate(popupPrefab, transform, false);
                popup = popupGO.GetComponent<UIPopup>();
                popup.Show(popupNameCache[popupName]);
            }
        }

        public void ShowRetryScreen(int score)
        {
            int bestScore = GameManager.Instance.DataManager.GetPlayerData().Data.bestScore;
            int retryScreenWaitingSeconds = GameManager.Instance.GameModManager.GetSettings().GetRetryScreenWaitingSeconds();

            // The best score comes from saved player data and the countdown from the game mode
            // settings.
            retryScreen.Show(score, bestScore, retryScreenWaitingSeconds, "CONTINUE", "No, thanks");
        }

        public RewardContentItem GetRewardItem(int rewardContentItemID)
        {
            if (rewardsIDCache.ContainsKey(rewardContentItemID))
            {
                return rewardsIDCache[rewardContentItemID];
            }

            // An unknown ID gives null, which ShowResultScreen passes on to the reward entry.
            return null;
        }

        public void MultiplyReward(int multiplier)
        {
            rewardEntry.MultiplyReward(multiplier);
        }

        public void CollectReward()
        {
            rewardEntry.CollectReward();
        }

        public void ShowResultScreen(int score, int rewardAmount, int rewardContentItemID, bool success, bool rewardedWatched, bool skip)
        {
            int bestScore = GameManager.Instance.DataManager.GetPlayerData().Data.bestScore;

            RewardContentItem rewardItem = GetRewardItem(rewardContentItemID);
            // The reward entry is set up before the screen is shown.
            rewardEntry.Setup(rewardItem, rewardAmount);

            resultScreen.Show(score, bestScore, "COLLECT 2X", "No, thanks", "CONTINUE", success, rewardedWatched, skip);
        }

        public void Initialize(IUISettings settings)
        {
            // The cast means any other IUISettings implementation throws InvalidCastException
            // here.
            this.settings = (UISettings)settings;
            uiEventCache = new Dictionary<UIEventType, UIEvent>();
            foreach (UIEventType eventType in settings.GetSupportedEvents())
            {
                uiEventCache.Add(eventType, new UIEvent());
            }

            popupNameCache = new Dictionary<string, PopupPageContentItem>();
            foreach (PopupPageContentItem element in settings.GetPopupPages())
            {
                // Dictionary.Add throws ArgumentException on a duplicate name; the reward loop
                // does the same on a duplicate ID.
                popupNameCache.Add(element.ItemName, element);
            }

            rewardsIDCache = new Dictionary<int, RewardContentItem>();
            foreach (RewardContentItem element in settings.GetRewards())
            {
                rewardsIDCache.Add(element.ItemID, element);
            }

            var canvas = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<Canvas>();
            Transform mainCanvasTransform = canvas.transform;

            mainCanvasTransform.DestroyAllChildren();

            // Creation order sets sibling order, and later siblings draw on top, so the popup made
            // last covers the screens and panels.
            GameObject retryScreenGO = UnityEngine.Object.Instantiate(settings.GetRetryScreenPrefab(), mainCanvasTransform, false);
            retryScreen = retryScreenGO.GetComponent<UIRetryScreen>();

            GameObject resultScreenGO = UnityEngine.Object.Instantiate(settings.GetResultScreenPrefab(), mainCanvasTransform, false);
            resultScreen = resultScreenGO.GetComponent<UIResultScreen>();

            navigationTargets = UIPanelBuilder.BuildUIPanels(settings, mainCanvasTransform);

            // resultScreen must exist before this line, because the entry is parented to its
            // RewardContainer.
            GameObject rewardEntryGO = UnityEngine.Object.Instantiate(settings.GetRewardEntryPrefab(), resultScreen.RewardContainer, false);
            rewardEntry = rewardEntryGO.GetComponent<UIRewardEntry>();

            GameObject popupGO = UnityEngine.Object.Instantiate(settings.GetPopupPrefab(), mainCanvasTransform, false);
            popup = popupGO.GetComponent<UIPopup>();
        }

        public IUISettings GetSettings()
        {
            return settings;
        }

        public void OnModulesLoaded()
        {
            // Applies the current state first and then subscribes, so the panels are right before
            // the first change arrives.
            this.SwitchToState(GameManager.Instance.GameStateManager.GetCurrentState());
            GameManager.Instance.GameStateManager.SubscribeStateChange(SwitchToState);
        }

        public void Update(float deltaTime) { }
    }
}
