/*
 * Sends a UI event of the configured type with the configured string data. DispatchUIEvent takes
 * no arguments, so it can be bound to a button click.
 */
using UnityEngine;
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;

namespace Ixmerel.Modules.UI
{
    public class UIEventDispatcher : MonoBehaviour
    {
        [SerializeField]
        private UIEventType eventType;

        [SerializeField]
        private string[] eventData;

        public void DispatchUIEvent()
        {
            GameManager.Instance.UIManager.DispatchUIEvent(eventType, eventData);
        }
    }
}
