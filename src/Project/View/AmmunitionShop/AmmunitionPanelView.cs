using System.Collections.Generic;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.View;
using strange.extensions.dispatcher.eventdispatcher.api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.AmmunitionShop
{
    /// <summary>
    /// Grenade and missile packs offered during a level. Items[i] shows the i-th pack set with
    /// SetItem; its buy button calls OnBuyClick(i).
    /// </summary>
    public class AmmunitionPanelView : ModelView, IPanelView
    {
        public GameObject[] Items;
        public TextMeshProUGUI[] Names;
        public TextMeshProUGUI[] Prices;
        public Image[] Icons;

        private PurchaseVo[] _packs;

        public IPanelVo vo { get; set; }

        IEventDispatcher IPanelView.dispatcher
        {
            get { return base.dispatcher; }
        }

        /// <summary>
        /// Shows the first packs, one per item slot, and hides the slots left over.
        /// </summary>
        public void SetItems(List<PurchaseVo> packs)
        {
            _packs = new PurchaseVo[Items.Length];
            for (var i = 0; i < Items.Length; i++)
            {
                var show = i < packs.Count;
                Items[i].SetActive(show);
                if (!show) continue;
                _packs[i] = packs[i];
                Names[i].text = packs[i].Reward.Amount + " " + model.GetText(packs[i].MetaKey);
                Prices[i].text = packs[i].Price.ToString();
                Icons[i].sprite = packs[i].Thumbnail;
            }
        }

        public void OnBuyClick(int index)
        {
            if (_packs == null || index >= _packs.Length || _packs[index] == null) return;
            dispatcher.Dispatch(AmmunitionShopEvent.Buy, _packs[index]);
        }

        public void OnBackClick()
        {
            dispatcher.Dispatch(AmmunitionShopEvent.Back);
        }
    }
}
