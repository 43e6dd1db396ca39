/*
 * Content item carrying what a popup page uses: a prefab reference, an image sprite, a title, a
 * message and confirmation button text, all set in the inspector and exposed read-only.
 */
using UnityEngine;


namespace Ixmerel.Common.ContentItems
{    
    [System.Serializable]
    public class PopupPageContentItem : ContentItem
    {
        /// <summary>
        /// The prefab is only stored and returned here; choosing between it and the text fields is
        /// up to whoever reads the item.
        /// </summary>
        [SerializeField]
        private GameObject customPrefab;

        [SerializeField]
        private Sprite popupImageSprite;

        [SerializeField]
        private string title;

        [SerializeField]
        private string message;

        [SerializeField]
        private string confirmationButtonText;

        public GameObject CustomPrefab
        {
            get { return customPrefab; }
        }

        public Sprite PopupImageSprite
        {
            get { return popupImageSprite; }
        }

        public string Title
        {
            get { return title; }
        }

        public string Message
        {
            get { return message; }
        }

        public string ConfirmationButtonText
        {
            get { return confirmationButtonText; }
        }
    }
}
