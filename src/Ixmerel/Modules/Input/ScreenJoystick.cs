/*
 * Turns pointer presses and drags over an on-screen background image into a direction vector, with
 * each axis in −1 to 1 and a length of at most 1, and moves a knob image to match. Start re-pivots
 * the background to its bottom-right corner and precomputes how far the knob may travel. OnDrag
 * relies on that pivot for its mapping, OnPointerDown reuses OnDrag, and OnPointerUp recentres
 * both the vector and the knob.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ixmerel.Modules.Input
{
    public class ScreenJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
    {
        public Vector2 InputVector {
            get {
                return inputVector;
            }
        }

        public string Key { get => key; }

        [SerializeField]
        private string key;

        [SerializeField]
        private Image joystickBackgroundImage;

        [SerializeField]
        private Image joystickKnobImage;

        private Vector2 inputVector = Vector2.zero;

        /// <summary>
        /// Half the number of knob sizes that fit in the rest of the background. For example, a
        /// background of 200 and a knob of 50 give (200/50 − 1)/2 = 1.5, so a full deflection moves
        /// the knob 50 × 1.5 = 75 units, which is half of 200 − 50.
        /// </summary>
        private Vector2 joystickKnobDisplacementFactor = Vector2.zero;

        void Start()
        {
            joystickBackgroundImage.rectTransform.SetAsLastSibling();
            joystickKnobDisplacementFactor = new Vector2(joystickBackgroundImage.rectTransform.sizeDelta.x/joystickKnobImage.rectTransform.sizeDelta.x, joystickBackgroundImage.rectTransform.sizeDelta.y/joystickKnobImage.rectTransform.sizeDelta.y) - Vector2.one;
            joystickKnobDisplacementFactor /= 2;
            Vector3[] corners = new Vector3[4];
            joystickBackgroundImage.rectTransform.GetWorldCorners(corners);
            // GetWorldCorners fills the corners in the order bottom-left, top-left, top-right,
            // bottom-right, so index 3 is bottom-right; setting the pivot there and moving to that
            // point keeps the image where it was on screen.
            Vector2 bottomRight = corners[3];
            joystickBackgroundImage.rectTransform.pivot = new Vector2(1,0);
            joystickBackgroundImage.rectTransform.position = bottomRight;
        }

        public virtual void OnDrag(PointerEventData data)
        {
            Vector2 pos = Vector2.zero;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(joystickBackgroundImage.rectTransform, data.position, data.pressEventCamera, out pos))
            {
                pos.x /= joystickBackgroundImage.rectTransform.sizeDelta.x;
                pos.y /= joystickBackgroundImage.rectTransform.sizeDelta.y;

                // With the bottom-right pivot, local x runs from −1 to 0 and y from 0 to 1 after
                // the division above; this maps both to −1..1 with the centre at zero. For
                // example, local (−50, 150) in a 200 square gives (−0.25, 0.75) and then (0.5,
                // 0.5).
                inputVector = new Vector2(2 * pos.x + 1, 2 * pos.y - 1);
                // Points beyond the unit circle are clamped to length 1, so a diagonal push is no
                // stronger than a straight one.
                inputVector = inputVector.magnitude > 1 ? inputVector.normalized : inputVector;

                // The knob offset is measured from its anchor and scaled by the knob size times
                // the precomputed factor, so the offset grows with the input vector.
                joystickKnobImage.rectTransform.anchoredPosition = inputVector * joystickKnobImage.rectTransform.sizeDelta * joystickKnobDisplacementFactor;
            }
        }

        public virtual void OnPointerDown(PointerEventData data)
        {
            // A press counts as input at once, without waiting for the pointer to move.
            OnDrag(data);
        }

        public virtual void OnPointerUp(PointerEventData data)
        {
            inputVector = Vector2.zero;
            joystickKnobImage.rectTransform.anchoredPosition = Vector2.zero;
        }
    }
}
