/*
 * Two-state icon button. Start shows the sprite for the serialized isOn value, and OnToggle flips
 * isOn and swaps the sprite. It stores nothing beyond that flag.
 */
using Ixmerel.Common;
using Ixmerel.Common.ContentItems;
using Ixmerel.Common.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Ixmerel.Modules.UI
{
    public class UIToggleButton : MonoBehaviour
    {
        [SerializeField]
        private bool isOn;
        [SerializeField]
        private Sprite onSprite;
        [SerializeField]
        private Sprite offSprite;
        [SerializeField]
        private Image icon;
        public bool IsOn { get => isOn; }

        public void Start()
        {
            icon.sprite = (isOn ? onSprite : offSprite);
        }

        /// <summary>
        /// UIVibrationButton reads IsOn to decide whether a flip is needed.
        /// </summary>
        public void OnToggle()
        {
            isOn = !isOn;
            icon.sprite = (isOn ? onSprite : offSprite);
        }
    }
}
