/*
 * Wraps a listener event so that UIManager can keep one per UI event type.
 */
using Ixmerel.Common.Interfaces;
using UnityEngine;

namespace Ixmerel.Modules.UI
{
    public class UIEvent
    {
        protected event OnEventSent uiEventListeners;

        public void Dispatch(string[] eventData)
        {
            // Dispatching with no listeners does nothing.
            if (this.uiEventListeners != null && this.uiEventListeners.GetInvocationList().Length > 0)
            {
                this.uiEventListeners(eventData);
            }
        }

        /// <summary>
        /// Both operators change this same instance and return it, so cache[key] += callback stores
        /// back the object it changed.
        /// </summary>
        public static UIEvent operator +(UIEvent uiEvent, OnEventSent callback)
        {
            uiEvent.uiEventListeners += callback;
            return uiEvent;
        }

        public static UIEvent operator -(UIEvent uiEvent, OnEventSent callback)
        {
            uiEvent.uiEventListeners -= callback;
            return uiEvent;
        }
    }
}
