/*
 * Routes game events from senders to subscribers. Initialize builds a table with one empty
 * delegate slot for each event type listed in the settings. Subscribe and Unsubscribe combine
 * callbacks into a slot, and DispatchGameEvent invokes the slot with an optional string array.
 * Initialize must run first, because the table is created there.
 */
using System.Collections.Generic;
using Ixmerel.Common.Interfaces;
using UnityEngine;

namespace Ixmerel.Modules.GameEvents
{
    /// <summary>
    /// One event per game event type that the settings support.
    /// </summary>
    public class GameEventManager : IGameEventManager
    {
        private IGameEventSettings settings;

        private Dictionary<GameEventType, OnGameEventSent> gameEventCache;

        public void Initialize(IGameEventSettings settings)
        {
            this.settings = settings;
            // A type listed twice in the settings makes Add throw, which stops Initialize.
            gameEventCache = new Dictionary<GameEventType, OnGameEventSent>();
            foreach (GameEventType eventType in settings.GetSupportedEvents())
            {
                gameEventCache.Add(eventType, null);
            }
        }

        public void OnModulesLoaded()
        {
        }

        public IGameEventSettings GetSettings()
        {
            return settings;
        }

        public void Update(float deltaTime)
        {
        }

        /// <summary>
        /// As with UI events, an event type missing from the settings throws.
        /// </summary>
        public void SubscribeGameEvent(GameEventType eventType, OnGameEventSent callback)
        {
            // Combining into a null slot yields the callback itself.
            gameEventCache[eventType] += callback;
        }

        public void UnsubscribeGameEvent(GameEventType eventType, OnGameEventSent callback)
        {
            // Removing the last callback sets the slot back to null.
            gameEventCache[eventType] -= callback;
        }

        public void DispatchGameEvent(GameEventType eventType, string[] eventData = null)
        {
            OnGameEventSent listeners = gameEventCache[eventType];
            // A listed type with no subscribers has a null slot, so dispatching it does nothing.
            if (listeners != null && listeners.GetInvocationList().Length > 0)
            {
                listeners(eventData);
            }
        }
    }
}
