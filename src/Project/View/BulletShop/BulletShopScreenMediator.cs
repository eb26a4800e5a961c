/*
 * OnRegister asks the top bar to show bullets and coins, hooks the view's Buy, Back and
 * EffectSound events, and dispatches TrooperRotateEvent.DisableTrooper. It then adds the bullet
 * packs to the view. Buy forwards the pack id as a purchase event, EffectSound forwards a sound
 * name to the audio player, and Back returns to the previous screen and destroys this object.
 * OnRemove removes the three view listeners.
 */
using System.Linq;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Shop;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.Trooper;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.BulletShop
{
    /// <summary>
    /// Lists the shop's bullet packs by price; a pack is bought through GamePlayEvent.PurchaseBullet.
    /// </summary>
    public class BulletShopScreenMediator : EventMediator
    {
        [Inject]
        public BulletShopScreenView view { get; set; }

        [Inject]
        public IShopModel shopModel { get; set; }

        public override void OnRegister()
        {
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new[]
            {
                TopBarElements.Bullet,
                TopBarElements.Coin
            });
            view.dispatcher.AddListener(BulletShopEvent.Buy, OnBuy);
            view.dispatcher.AddListener(PurchaseScreenEvent.Back, OnBack);
            view.dispatcher.AddListener(PurchaseScreenEvent.EffectSound, OnEffectSound);

            dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);

            // The view shows items in the order AddItem is called, so sorting here puts the
            // cheapest pack first on screen.
            var items = shopModel.GetListByType(CurrencyType.Bullet).OrderBy(i => i.Price).ToList();
            foreach (var item in items)
            {
                view.AddItem(item);
            }
        }

        private void OnBuy(IEvent payload)
        {
            // The payload is the pack Id dispatched by BulletShopScreenView.Buy, cast back to
            // string.
            dispatcher.Dispatch(GamePlayEvent.PurchaseBullet, (string)payload.data);
        }

        private void OnEffectSound(IEvent payload)
        {
            dispatcher.Dispatch(AudioEvent.Play, (string)payload.data);
        }

        private void OnBack(IEvent payload)
        {
            dispatcher.Dispatch(ScreenEvent.Back);
            Destroy(gameObject);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(BulletShopEvent.Buy, OnBuy);
            view.dispatcher.RemoveListener(PurchaseScreenEvent.Back, OnBack);
            view.dispatcher.RemoveListener(PurchaseScreenEvent.EffectSound, OnEffectSound);
        }
    }
}
