/*
 * Keeps the saved vibration flag in player data in step with the UIToggleButton on the same
 * object, and announces changes through a UIManager event.
 */
using Ixmerel.Common;
using UnityEngine;

namespace Ixmerel.Modules.UI
{
    public class UIVibrationButton : MonoBehaviour
    {
        private bool isOn = true;

        public void Start()
        {
            // isOn starts true. When the save says off and the toggle still shows on, both are
            // flipped once and no event is sent, since nothing was clicked.
            bool vibrationOn = GameManager.Instance.DataManager.GetPlayerData().Data.isVibrationOn;
            if (!vibrationOn)
            {
                var button = GetComponent<UIToggleButton>();
                if (button.IsOn)
                {
                    GetComponent<UIToggleButton>().OnToggle();
                    OnVibrationToggled(false);
                }
            }
        }

        public void OnVibrationToggled(bool sendEvent = true)
        {
            // Each call flips the flag, saves it and requests the data again. The event carries
            // the new state as the string "true" or "false".
            isOn = !isOn;
            GameManager.Instance.DataManager.GetPlayerData().Data.isVibrationOn = isOn;
            GameManager.Instance.DataManager.GetPlayerData().SaveData();
            GameManager.Instance.DataManager.GetPlayerData().RequestData();
            if (sendEvent)
            {
                string state = (isOn) ? "true" : "false";
                GameManager.Instance.UIManager.DispatchUIEvent(Ixmerel.Common.Interfaces.UIEventType.OnVibrationButtonClicked, new string[] { state });
            }
        }
    }
}
