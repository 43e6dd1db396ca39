/*
 * Fills a popup's image, title, message and confirmation button label from a popup content item,
 * then activates the popup object. This class never deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixmerel.Common;
using Ixmerel.Common.ContentItems;

namespace Ixmerel.Modules.UI
{ 
    public class UIPopup : MonoBehaviour
    {
        [SerializeField]
        private Image popupImage;

        [SerializeField]
        private Text titleText;

        [SerializeField]
        private Text messageText;

        [SerializeField]
        private Text confirmationButtonText;

        public void Show(PopupPageContentItem pageContentItem)
        {
            popupImage.sprite = pageContentItem.PopupImageSprite;
            titleText.text = pageContentItem.Title;
            messageText.text = pageContentItem.Message;
            confirmationButtonText.text = pageContentItem.ConfirmationButtonText;

            gameObject.SetActive(true);
        }
    }
}
