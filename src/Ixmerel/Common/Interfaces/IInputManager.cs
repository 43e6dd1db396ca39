/*
 * Input module that passes touch and joystick input to subscribed callbacks. Each callback gets a
 * delta time, a string key, and either a touch-active flag or a joystick vector.
 */
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public delegate void ProcessTouchInput(float deltaTime, bool touchActive, string key);
    public delegate void ProcessJoystickInput(float deltaTime, Vector2 joystickInput, string key);
    public interface IInputManager : IModule<IInputSettings>
    {
        void SubscribeJoystickEvent(ProcessJoystickInput callback);
        void SubscribeTouchEvent(ProcessTouchInput callback);

        void UnsubscribeJoystickEvent(ProcessJoystickInput callback);
        void UnsubscribeTouchEvent(ProcessTouchInput callback);
    }
}
