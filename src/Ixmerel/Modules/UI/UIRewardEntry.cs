/*
 * Displays one reward, with its icon and amount, and applies it to saved data when collected.
 * Setup stores the content item and amount, and MultiplyReward scales the stored amount and
 * refreshes the text. CollectReward adds the current amount to the currency or the inventory,
 * depending on the item's reward type.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.ContentItems;
using Ixmerel.Common.Data;
using Ixmerel.Common.Data.Models;

namespace Ixmerel.Modules.UI
{
    public class UIRewardEntry : MonoBehaviour
    {
        private RewardContentItem rewardItem;

        private int rewardAmount;

        [SerializeField]
        private Image rewardIcon;

        [SerializeField]
        private Text rewardAmountText;

        [SerializeField]
        private string rewardAmountPrefix;

        [SerializeField]
        private string rewardAmountSuffix;

        public void Setup(RewardContentItem rewardItem, int rewardAmount)
        {
            this.rewardItem = rewardItem;
            this.rewardAmount = rewardAmount;

            rewardIcon.sprite = rewardItem.RewardItemSprite;
            rewardAmountText.text = rewardAmountPrefix + rewardAmount.ToString() + rewardAmountSuffix;
        }

        public void MultiplyReward(int multiplier)
        {
            // Multiplies the amount already stored, so repeated calls compound: 50 times 2 and
            // then times 3 becomes 300.
            rewardAmount = rewardAmount * multiplier;
            rewardAmountText.text = rewardAmountPrefix + rewardAmount.ToString() + rewardAmountSuffix;
        }

        public void CollectReward()
        {
            // Reward types other than these two are not applied.
            switch (rewardItem.RewardType)
            {
                case RewardContentItem.RewardTypeEnum.Currency:
                    GameManager.Instance.DataManager.GetCurrency().Data.AddCurrency(rewardItem.RewardItemID, rewardAmount);
                    // Saving and then requesting the data refreshes listeners such as currency
                    // displays with the new total.
                    GameManager.Instance.DataManager.GetCurrency().SaveData();
                    GameManager.Instance.DataManager.GetCurrency().RequestData();
                    break;
                case RewardContentItem.RewardTypeEnum.InventoryItem:
                    GameManager.Instance.DataManager.GetInventory().Data.AddItem(rewardItem.RewardItemID, rewardAmount);
                    GameManager.Instance.DataManager.GetInventory().SaveData();
                    GameManager.Instance.DataManager.GetInventory().RequestData();
                    break;
            }
        }
    }
}
