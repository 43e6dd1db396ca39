/*
 * Shows the icon and the current amount of one currency, chosen by ID in the inspector. Start
 * subscribes to currency data loads, sets the icon from the content item and then requests the
 * data. Each load then refreshes the amount text.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixmerel.Common;
using Ixmerel.Common.Data;
using Ixmerel.Common.Data.Models;
using Ixmerel.Common.ContentItems;
using Ixmerel.Common.Interfaces;

namespace Ixmerel.Modules.UI
{
    public class UICurrencyEntry : MonoBehaviour
    {
        [SerializeField]
        private int currencyID;

        [SerializeField]
        private Text currencyAmount;

        [SerializeField]
        private Image currencyIcon;

        void Start()
        {
            // Subscribing before RequestData makes sure the answer to that request reaches
            // OnDataLoaded.
            GameManager.Instance.DataManager.GetCurrency().SubscribeDataLoadedListener(OnDataLoaded);
            CurrencyContentItem item = GameManager.Instance.GameModManager.GetCurrencyItemByID(currencyID);
            currencyIcon.sprite = item.IconSprite;
            GameManager.Instance.DataManager.GetCurrency().RequestData();
        }

        void OnDestroy()
        {
            GameManager.Instance.DataManager.GetCurrency().UnsubscribeDataLoadedListener(OnDataLoaded);
        }

        public void OnDataLoaded(CurrencyData data)
        {
            // Only the entry that matches the configured ID is shown.
            CurrencyEntry entry = data.GetCurrencyByID(currencyID);
            currencyAmount.text = entry.amount.ToString();
        }

        void Update()
        {

        }
    }
}
