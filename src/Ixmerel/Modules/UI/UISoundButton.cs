using UnityEngine;
using Ixmerel.Common;
using Ixmerel.Common.ContentItems;
using Ixmerel.Common.Interfaces;

namespace Ixmerel.Modules.UI
{
    /// <summary>
    /// Brings the toggle visuals in line with the saved sound preference at start.
    /// </summary>
    public class UISoundButton : MonoBehaviour
    {
        public void Start()
        {
            bool soundOn = GameManager.Instance.DataManager.GetPlayerData().Data.isSoundOn;

            // Only the off case needs work, since the toggle starts on.
            if (!soundOn)
            {
                // Toggles isOn variable since toggle button is started as ON by default
                UIToggleButton toggleButton = GetComponent<UIToggleButton>();
                // The check keeps the toggle from flipping back on if it is already off.
                if (toggleButton.IsOn)
                {
                    GetComponent<UIToggleButton>().OnToggle();
                    OnSoundToggled(false);
                }
            }
        }

        /// <summary>
        /// Toggles the sound, stores the result in the player data, and reports it unless this is the
        /// startup sync.
        /// </summary>
        public void OnSoundToggled(bool sendEvent = true)
        {
            GameManager.Instance.SoundManager.ToggleSound();
            GameManager.Instance.DataManager.GetPlayerData().Data.isSoundOn = GameManager.Instance.SoundManager.IsSoundOn();
            GameManager.Instance.DataManager.GetPlayerData().SaveData();
            GameManager.Instance.DataManager.GetPlayerData().RequestData();
            if (sendEvent)
            {
                string state = GameManager.Instance.SoundManager.IsSoundOn() ? "true" : "false";
                GameManager.Instance.UIManager.DispatchUIEvent(UIEventType.OnSoundButtonClicked, new string[] { state });
            }
        }
    }
}
