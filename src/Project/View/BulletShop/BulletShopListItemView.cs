/*
 * Fills the name, localized price, reward amount and thumbnail when Vo is assigned. A buy click is
 * passed to the owning screen view's Buy.
 */
using Assets.Scripts.Project.Model.Purchase;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.BulletShop
{
    /// <summary>
    /// One bullet pack in the bullet shop; its buy button goes through the screen view.
    /// </summary>
    public class BulletShopListItemView : EventView
    {
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Price;
        public TextMeshProUGUI Reward;
        public Image Icon;

        private PurchaseVo _vo;

        public BulletShopScreenView Screen { get; set; }

        public PurchaseVo Vo
        {
            get { return _vo; }
            // Screen must be set before a click arrives; BulletShopScreenView.AddItem sets it
            // before it assigns Vo.
            set
            {
                _vo = value;
                Name.text = value.Name;
                Price.text = value.LocalizedCurrency;
                Reward.text = value.Reward.Amount.ToString();
                Icon.sprite = value.Thumbnail;
            }
        }

        public void OnPurchaseItem()
        {
            // Clicks that come before any pack is assigned are ignored.
            if (_vo == null) return;
            Screen.Buy(_vo);
        }
    }
}
