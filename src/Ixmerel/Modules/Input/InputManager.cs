/*
 * Polls on-screen input each frame and pushes it to subscribers. Update, driven by GameManager
 * with the frame's delta time, searches the scene for every ScreenJoystick and TouchArea and calls
 * the matching listeners once per control, passing its key. Each kind of search runs only while a
 * listener of that kind exists.
 */
using Ixmerel.Common.Interfaces;
using UnityEngine;

namespace Ixmerel.Modules.Input
{
    /// <summary>
    /// Each frame hands the state of every active joystick and touch area to the subscribers.
    /// </summary>
    public class InputManager : IInputManager
    {
        private IInputSettings settings;

        private event ProcessJoystickInput joystickListeners;
        private event ProcessTouchInput touchListeners;

        public void Initialize(IInputSettings settings)
        {
            this.settings = settings;
        }

        public void OnModulesLoaded()
        {
        }

        public IInputSettings GetSettings()
        {
            return settings;
        }

        public void Update(float deltaTime)
        {
            if (this.joystickListeners != null && this.joystickListeners.GetInvocationList().Length > 0)
            {
                // FindObjectsOfType returns only active objects, so disabled controls are skipped.
                // With two joysticks, each listener is called twice per frame and tells the
                // joysticks apart by Key.
                foreach (ScreenJoystick joystick in Object.FindObjectsOfType<ScreenJoystick>())
                {
                    this.joystickListeners(deltaTime, joystick.InputVector, joystick.Key);
                }
            }

            if (this.touchListeners != null && this.touchListeners.GetInvocationList().Length > 0)
            {
                foreach (TouchArea touchArea in Object.FindObjectsOfType<TouchArea>())
                {
                    // TouchActive is passed every frame whether or not it changed, so listeners
                    // get a steady stream of states rather than press and release events.
                    this.touchListeners(deltaTime, touchArea.TouchActive, touchArea.Key);
                }
            }
        }

        public void SubscribeJoystickEvent(ProcessJoystickInput callback)
        {
            this.joystickListeners += callback;
        }

        public void SubscribeTouchEvent(ProcessTouchInput callback)
        {
            this.touchListeners += callback;
        }

        public void UnsubscribeJoystickEvent(ProcessJoystickInput callback)
        {
            this.joystickListeners -= callback;
        }

        public void UnsubscribeTouchEvent(ProcessTouchInput callback)
        {
            this.touchListeners -= callback;
        }
    }
}
