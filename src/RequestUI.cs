/*
 * Shows an order popup with the customer's avatar and the food sprite, picks one configured order
 * line at random, and destroys itself three seconds after Setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixmerel.Common.Utils;

public class RequestUI : MonoBehaviour
{
    [SerializeField]
    private Image avatarImage;
    [SerializeField]
    private Image foodImage;
    [SerializeField]
    private Text orderText;
    [SerializeField]
    private List<string> possibleOrderTexts;

    public void Setup(Sprite avatarSprite, Sprite foodSprite)
    {
        avatarImage.sprite = avatarSprite;
        foodImage.sprite = foodSprite;
        orderText.text = possibleOrderTexts.GetRandom();
        Destroy(gameObject, 3f);
    }
}
