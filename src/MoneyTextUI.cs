/*
 * Labels this object's Text with the amount after "$" and destroys it 1.5 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MoneyTextUI : MonoBehaviour
{
    public void Setup(int moneyAmount)
    {
        GetComponent<Text>().text = $"${moneyAmount}";
        Destroy(gameObject, 1.5f);
    }
}
