/*
 * Holds the current GameState, lets callers read or set it, and lets listeners subscribe an
 * OnStateChanged callback that receives the new state.
 */
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public enum GameState
    {
        /// <summary>
        /// Start is 0, so an unassigned GameState equals Start.
        /// </summary>
        Start,
        MainMenu,
        CoreGame,
        AdBreak,
        GameOver
    }

    public delegate void OnStateChanged(GameState newState);
    public interface IGameStateManager : IModule<IGameStateSettings>
    {
        GameState GetCurrentState();
        void SetCurrentState(GameState state);
        void SubscribeStateChange(OnStateChanged callback);
        void UnsubscribeStateChange(OnStateChanged callback);
    }
}
