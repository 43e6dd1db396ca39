/*
 * Shows a delivery popup: sets the avatar sprite, picks one of the configured review lines at
 * random, and destroys its own object three seconds after Setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixmerel.Common.Utils;

public class DeliveryUI : MonoBehaviour
{
    [SerializeField]
    private Image avatarImage;
    [SerializeField]
    private Text reviewText;
    [SerializeField]
    private List<string> possibleReviewTexts;

    public void Setup(Sprite avatarSprite)
    {
        avatarImage.sprite = avatarSprite;
        reviewText.text = possibleReviewTexts.GetRandom();
        Destroy(gameObject, 3f);
    }
}
