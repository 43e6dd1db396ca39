/*
 * Holds the UI configuration as serialized data edited in the inspector. The IUISettings getters
 * hand back the stored lists and prefabs themselves, so a caller that changes a returned list
 * changes the settings. UIManager reads it in Initialize, and UIPanelBuilder reads the panel list
 * and panel prefabs.
 */
using Ixmerel.Common.ContentItems;
using Ixmerel.Common.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace Ixmerel.Modules.UI
{
    [System.Serializable]
    public class UISettings : IUISettings
    {
        /// <summary>
        /// Each listed type gets a UIEvent in UIManager; a type left out cannot be subscribed to or
        /// dispatched.
        /// </summary>
        [SerializeField]
        private List<UIEventType> supportedEvents;
        /// <summary>
        /// Item names must be unique, because UIManager keys popups by ItemName with
        /// Dictionary.Add.
        /// </summary>
        [SerializeField]
        private List<PopupPageContentItem> popupPages;
        [SerializeField]
        private List<UIPanelContentItem> uiPanels;
        /// <summary>
        /// Item IDs must be unique for the same reason, because UIManager keys rewards by ItemID.
        /// </summary>
        [SerializeField]
        private List<RewardContentItem> rewards;
        /// <summary>
        /// The default popup, used whenever a page has no CustomPrefab.
        /// </summary>
        [SerializeField]
        private GameObject popupPrefab;
        [SerializeField]
        private GameObject retryScreenPrefab;
        [SerializeField]
        private GameObject resultScreenPrefab;
        [SerializeField]
        private GameObject rewardEntryPrefab;
        /// <summary>
        /// Top and bottom prefabs need a HorizontalLayoutGroup, and right, left and fade prefabs
        /// need a VerticalLayoutGroup. Every panel prefab also needs UINavigationTarget.
        /// </summary>
        [SerializeField]
        private GameObject topPanelPrefab;
        [SerializeField]
        private GameObject bottomPanelPrefab;
        [SerializeField]
        private GameObject rightPanelPrefab;
        [SerializeField]
        private GameObject leftPanelPrefab;
        [SerializeField]
        private GameObject fadePanelPrefab;

        public List<UIEventType> GetSupportedEvents()
        {
            return supportedEvents;
        }

        public List<PopupPageContentItem> GetPopupPages()
        {
            return popupPages;
        }

        public List<UIPanelContentItem> GetUIPanels()
        {
            return uiPanels;
        }

        public List<RewardContentItem> GetRewards()
        {
            return rewards;
        }

        public GameObject GetPopupPrefab()
        {
            return popupPrefab;
        }

        public GameObject GetRetryScreenPrefab()
        {
            return retryScreenPrefab;
        }

        public GameObject GetResultScreenPrefab()
        {
            return resultScreenPrefab;
        }

        public GameObject GetRewardEntryPrefab()
        {
            return rewardEntryPrefab;
        }

        public GameObject GetTopPanelPrefab()
        {
            return topPanelPrefab;
        }

        public GameObject GetBottomPanelPrefab()
        {
            return bottomPanelPrefab;
        }

        public GameObject GetRightPanelPrefab()
        {
            return rightPanelPrefab;
        }

        public GameObject GetLeftPanelPrefab()
        {
            return leftPanelPrefab;
        }

        public GameObject GetFadePanelPrefab()
        {
            return fadePanelPrefab;
        }
    }
}
