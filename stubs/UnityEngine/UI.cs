// Stand-in for Unity's UI (UnityEngine.UI), event system (UnityEngine.EventSystems) and UnityEvents
// (UnityEngine.Events): images, texts, buttons and toggles with their events, layout groups that hold
// settings only, and a raycast over the active buttons and toggles.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField]
        private bool m_IsOn = true;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>onValueChanged fires only when the value changes.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) isOn = !isOn;
        }
    }

    /// <summary>
    /// Holds settings only. Unlike Unity's layout groups, which position and size their children,
    /// nothing here arranges any child.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
        public TextAnchor childAlignment;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        private static EventSystem system;

        /// <summary>
        /// Unlike Unity, where current is null until an EventSystem is enabled, this finds one in
        /// the scene or creates a GameObject carrying one, and caches it.
        /// </summary>
        public static EventSystem current => system != null ? system : system = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();

        /// <summary>The active buttons and toggles under the point, the last drawn (topmost) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Unlike Unity, which asks every raycaster and hits any raycast-target graphic sorted
            // by depth, this hits only active Selectables whose RectTransform contains the point,
            // in reverse FindObjectsOfType order.
            foreach (Selectable s in FindObjectsOfType<Selectable>().Reverse())
            {
                if (s.isActiveAndEnabled && ((RectTransform)s.transform).Contains(eventData.position)) raycastResults.Add(new RaycastResult { gameObject = s.gameObject });
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener saved with a scene or prefab: the target, its method, and a fixed argument or none.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        private List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>What the editor saves when a listener is wired in the inspector.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent(object eventArgument)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null) continue;
                var method = EngineLoop.Method(call.target.GetType(), call.methodName, 0) ?? EngineLoop.Method(call.target.GetType(), call.methodName, 1);
                EngineLoop.Call(call.target, method, call.argument ?? eventArgument);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke()
        {
            InvokePersistent(null);
            calls?.Invoke();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            calls?.Invoke(arg0);
        }
    }
}
