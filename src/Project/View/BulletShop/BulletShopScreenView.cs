/*
 * Builds the pack list by cloning a hidden template for each AddItem call. Item and back clicks
 * become view events for the mediator, and each click first dispatches
 * PurchaseScreenEvent.EffectSound with "button" before its Buy or Back event.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.View;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.View.BulletShop
{
    /// <summary>
    /// Bullet packs bought with coins, listed under Content, each a copy of ItemTemplate.
    /// </summary>
    public class BulletShopScreenView : ModelView, IPanelView
    {
        public BulletShopListItemView ItemTemplate;
        public Transform Content;

        public IPanelVo vo { get; set; }

        IEventDispatcher IPanelView.dispatcher
        {
            get { return base.dispatcher; }
        }

        protected override void Start()
        {
            base.Start();
            // The template only serves as a source for clones, so it is hidden once Start runs.
            ItemTemplate.gameObject.SetActive(false);
        }

        public void AddItem(PurchaseVo purchaseVo)
        {
            var item = Instantiate(ItemTemplate.gameObject, Content).GetComponent<BulletShopListItemView>();
            // A clone copies the template's active state, so each one is switched on explicitly,
            // whether or not Start has hidden the template yet.
            item.gameObject.SetActive(true);
            // Screen is set before Vo so the item can route its buy click back to this view.
            item.Screen = this;
            item.Vo = purchaseVo;
        }

        /// <summary>
        /// The pack's id goes with the event.
        /// </summary>
        public void Buy(PurchaseVo purchaseVo)
        {
            dispatcher.Dispatch(PurchaseScreenEvent.EffectSound, "button");
            dispatcher.Dispatch(BulletShopEvent.Buy, purchaseVo.Id);
        }

        public void OnBackClick()
        {
            dispatcher.Dispatch(PurchaseScreenEvent.EffectSound, "button");
            dispatcher.Dispatch(PurchaseScreenEvent.Back);
        }
    }
}
