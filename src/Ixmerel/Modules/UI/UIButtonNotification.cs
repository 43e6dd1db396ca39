/*
 * Shows or hides a notification icon in response to up to four configured events, two game events
 * and two UI events; any of them can be left as None to be ignored. Start subscribes the handlers
 * and then hides the icon. OnDestroy removes exactly the subscriptions Start made, using the same
 * None checks, so no handler outlives the object.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixmerel.Common;
using Ixmerel.Common.Data.Models;
using Ixmerel.Common.ContentItems;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.Data;

namespace Ixmerel.Modules.UI
{
    // This script subscribes for both game and ui event changes and show / hide an icon attached to them
    public class UIButtonNotification : MonoBehaviour
    {
        [SerializeField]
        GameObject notificationIconContainer;

        [SerializeField]
        GameEventType showOnGameEvent;

        [SerializeField]
        GameEventType hideOnGameEvent;

        [SerializeField]
        UIEventType showOnUIEvent;

        [SerializeField]
        UIEventType hideOnUIEvent;

        void Start()
        {
            // None marks an unused slot, and its subscription is skipped.
            if (showOnGameEvent != GameEventType.None)
            {
                GameManager.Instance.GameEventManager.SubscribeGameEvent(showOnGameEvent, ShowNotification);
            }
            if (hideOnGameEvent != GameEventType.None)
            {
                GameManager.Instance.GameEventManager.SubscribeGameEvent(hideOnGameEvent, HideNotification);
            }
            if (showOnUIEvent != UIEventType.None)
            {
                GameManager.Instance.UIManager.SubscribeUIEvent(showOnUIEvent, ShowNotification);
            }
            if (hideOnUIEvent != UIEventType.None)
            {
                GameManager.Instance.UIManager.SubscribeUIEvent(hideOnUIEvent, HideNotification);
            }

            // The icon starts hidden, whatever events happened before this object started.
            notificationIconContainer.SetActive(false);
        }

        void OnDestroy()
        {
            // Each guard here must match the one in Start, so that only subscriptions that exist
            // are removed.
            if (showOnGameEvent != GameEventType.None)
            {
                GameManager.Instance.GameEventManager.UnsubscribeGameEvent(showOnGameEvent, ShowNotification);
            }
            if (hideOnGameEvent != GameEventType.None)
            {
                GameManager.Instance.GameEventManager.UnsubscribeGameEvent(hideOnGameEvent, HideNotification);
            }
            if (showOnUIEvent != UIEventType.None)
            {
                GameManager.Instance.UIManager.UnsubscribeUIEvent(showOnUIEvent, ShowNotification);
            }
            if (hideOnUIEvent != UIEventType.None)
            {
                GameManager.Instance.UIManager.UnsubscribeUIEvent(hideOnUIEvent, HideNotification);
            }
        }

        /// <summary>
        /// The event payload is ignored; only the fact that the event fired matters.
        /// </summary>
        void ShowNotification(string[] eventData)
        {
            notificationIconContainer.SetActive(true);
        }

        void HideNotification(string[] eventData)
        {
            notificationIconContainer.SetActive(false);
        }
    }
}
