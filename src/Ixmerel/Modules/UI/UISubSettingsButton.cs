/*
 * Shows and hides a settings sub-button each time the settings button's UI event fires. It
 * subscribes in Start and then deactivates itself, keeping the subscription while inactive so the
 * event can bring it back. OnDestroy removes the subscription.
 */
using UnityEngine;
using Ixmerel.Common;
using Ixmerel.Common.ContentItems;
using Ixmerel.Common.Interfaces;

namespace Ixmerel.Modules.UI
{
    public class UISubSettingsButton : MonoBehaviour
    {
        void Start()
        {
            GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnSettingsButtonClicked, ToggleSettingsVisibility);
            gameObject.SetActive(false); // Disable sub buttons of settings button on start.
        }

        void OnDestroy()
        {
            GameManager.Instance.UIManager.UnsubscribeUIEvent(UIEventType.OnSettingsButtonClicked, ToggleSettingsVisibility);
        }

        public void ToggleSettingsVisibility(string[] eventData)
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }
    }
}
