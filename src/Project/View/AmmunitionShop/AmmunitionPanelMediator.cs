/*
 * OnRegister hooks the view's Buy and Back events and fills the view once from the shop model, and
 * OnRemove unhooks the same two listeners. A Buy event carries the clicked PurchaseVo, and its
 * reward currency picks which server purchase event is sent. Back returns to the previous screen
 * and destroys this panel's object.
 */
using System.Linq;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Shop;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.AmmunitionShop
{
    /// <summary>
    /// Lists the shop's grenade packs, then its missile packs, each by price; buys through
    /// ServerEvent.BuyGrenade or ServerEvent.BuyMissile with the pack id.
    /// </summary>
    public class AmmunitionPanelMediator : EventMediator
    {
        [Inject]
        public AmmunitionPanelView view { get; set; }

        [Inject]
        public IShopModel shopModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(AmmunitionShopEvent.Buy, OnBuy);
            view.dispatcher.AddListener(AmmunitionShopEvent.Back, OnBack);

            // The two groups are each sorted by Price on their own and then joined, so every
            // grenade pack comes before every missile pack. For example, grenades at 50 and 20 and
            // a missile at 10 give the order 20, 50, 10.
            var packs = shopModel.GetListByType(CurrencyType.Grenade).OrderBy(i => i.Price)
                .Concat(shopModel.GetListByType(CurrencyType.Missile).OrderBy(i => i.Price))
                .ToList();
            view.SetItems(packs);
        }

        private void OnBuy(IEvent payload)
        {
            var pack = (PurchaseVo)payload.data;
            // Any reward currency other than Missile is bought as grenades.
            if (pack.Reward.CurrencyType == CurrencyType.Missile)
                dispatcher.Dispatch(ServerEvent.BuyMissile, pack.Id);
            else
                dispatcher.Dispatch(ServerEvent.BuyGrenade, pack.Id);
        }

        private void OnBack(IEvent payload)
        {
            dispatcher.Dispatch(ScreenEvent.Back);
            Destroy(gameObject);
        }

        public override void OnRemove()
        {
            // Removes exactly the two listeners added in OnRegister.
            view.dispatcher.RemoveListener(AmmunitionShopEvent.Buy, OnBuy);
            view.dispatcher.RemoveListener(AmmunitionShopEvent.Back, OnBack);
        }
    }
}
