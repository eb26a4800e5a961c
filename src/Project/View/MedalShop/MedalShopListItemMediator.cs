/*
 * Turns a list item's purchase-start event into a purchase call for that item's MetaKey, listening
 * on the item's dispatcher between OnRegister and OnRemove.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Service.Purchase;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.MedalShop {
	public class MedalShopListItemMediator : EventMediator {
		[Inject]
		public MedalShopListItemView view { get; set; }

		[Inject]
		public IPurchaseService purchaseService { get; set; }

		public override void OnRegister() {
			view.dispatcher.AddListener(PurchasingEvent.Started, OnPurchaseStarted);
		}

		private void OnPurchaseStarted(IEvent payload) {
			Debug.Log(view.Vo);
			// The view only raises Started once Vo is set, so MetaKey is read from a filled item.
			purchaseService.Buy(view.Vo.MetaKey);
		}

		public override void OnRemove() {
			view.dispatcher.RemoveListener(PurchasingEvent.Started, OnPurchaseStarted);
		}
	}
}
