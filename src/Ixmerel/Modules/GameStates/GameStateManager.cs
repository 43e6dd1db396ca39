/*
 * Stores a single game state value and broadcasts each assignment to the callbacks held in a
 * private event. The settings are only stored and handed back. Listeners run synchronously inside
 * SetCurrentState.
 */
using Ixmerel.Common.Interfaces;
using UnityEngine;

namespace Ixmerel.Modules.GameStates
{
    /// <summary>
    /// Holds the current game state, GameState.Start until the first change, and tells every
    /// subscriber of each change.
    /// </summary>
    public class GameStateManager : IGameStateManager
    {
        private IGameStateSettings settings;

        private GameState currentState = GameState.Start;

        private event OnStateChanged stateListeners;

        public void Initialize(IGameStateSettings settings)
        {
            this.settings = settings;
        }

        public void OnModulesLoaded()
        {
        }

        public IGameStateSettings GetSettings()
        {
            return settings;
        }

        public void Update(float deltaTime)
        {
        }

        public GameState GetCurrentState()
        {
            return currentState;
        }

        public void SetCurrentState(GameState state)
        {
            // The state is stored before listeners run, so a listener that calls GetCurrentState
            // sees the new value. Assigning the current state again still notifies everyone.
            currentState = state;
            // The null check covers the case with no subscribers, where the event field is null.
            if (this.stateListeners != null && this.stateListeners.GetInvocationList().Length > 0)
            {
                this.stateListeners(state);
            }
        }

        public void SubscribeStateChange(OnStateChanged callback)
        {
            this.stateListeners += callback;
        }

        public void UnsubscribeStateChange(OnStateChanged callback)
        {
            this.stateListeners -= callback;
        }
    }
}
