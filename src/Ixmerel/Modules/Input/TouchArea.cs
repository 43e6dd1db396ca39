/*
 * Reports whether a pointer is currently held down on this object, under a configurable key. A
 * press sets the flag, and either releasing the pointer or moving it off the object clears it, so
 * sliding out of the area ends the touch.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ixmerel.Modules.Input 
{ 
    public class TouchArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        [SerializeField]
        private string key;

        private bool touchActive;

        public bool TouchActive
        {
            get
            {
                return touchActive;
            }
        }

        public string Key { get => key; }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            touchActive = true;
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            touchActive = false;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            touchActive = false;
        }
    }
}
