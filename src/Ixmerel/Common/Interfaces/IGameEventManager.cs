/*
 * Publish-subscribe contract for game events: listeners register an OnGameEventSent callback for a
 * GameEventType, and dispatching that type hands them a string array of event data.
 */
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public delegate void OnGameEventSent(string[] eventData);

    public enum GameEventType
    {
        /// <summary>
        /// None is 0, the default value of any unassigned GameEventType.
        /// </summary>
        None,
        
        OnInventoryUpdated,
        OnNewChallange,
        OnRankingsUpdated,
        OnNewGift,
        OnShopUpdated,

        OnLevelProgress,
        OnLevelPassed,
        OnLevelFailed,
        OnLevelStarted,

        OnProgressionCurrencyEarned,
    }
    public interface IGameEventManager : IModule<IGameEventSettings>
    {
        void SubscribeGameEvent(GameEventType eventType, OnGameEventSent callback);
        void UnsubscribeGameEvent(GameEventType eventType, OnGameEventSent callback);

        /// <summary>
        /// Omitting eventData passes null as the argument.
        /// </summary>
        void DispatchGameEvent(GameEventType eventType, string[] eventData = null);
    }
}
