/*
 * One row in the gun shop list. Setting Vo fills the name and thumbnail and dispatches Update. The
 * buy and upgrade buttons each dispatch a "button" sound event before their own event.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Service.Localization;
using strange.extensions.mediation.impl;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.GunShop
{
    public class GunShopListItemView : EventView
    {
        public TextMeshProUGUI Name;

        public TextMeshProUGUI SoftPrice;
        public TextMeshProUGUI HardPrice;
        public GameObject Block;
        public GameObject UpgradeButton;
        public GameObject BuyButton;

        public Image Thumbnail;

        private ItemVo _vo;
        public ItemVo Vo
        {
            get
            {
                return _vo;
            }
            set
            {
                // The field is stored before the labels are touched, so a null value is kept but
                // then throws at value.MetaKey, and Update is not dispatched.
                _vo = value;

                // The label shows the raw MetaKey string, with no lookup applied here.
                Name.text = value.MetaKey;
                Thumbnail.sprite = value.Asset.Thumbnail;
                dispatcher.Dispatch(ShopItemEvent.Update);
            }
        }

        public void OnPurchaseItem()
        {
            // The sound event goes first, then Buy. OnUpgradeItem follows the same order.
            dispatcher.Dispatch(ShopItemEvent.EffectSound, "button");
            dispatcher.Dispatch(ShopItemEvent.Buy);
        }

        public void OnUpgradeItem()
        {
            dispatcher.Dispatch(ShopItemEvent.EffectSound, "button");
            dispatcher.Dispatch(ShopItemEvent.Upgrade);
        }
    }
}
