/*
 * Opens the medal shop. It shows medal, coin and bullet in the top bar, hides the trooper, writes
 * the medal balance and builds one list item per medal pack. The balance is rewritten on every
 * wallet BalanceUpdated event from the global dispatcher. Back and sound events come from the
 * view, and OnRemove drops all three listeners.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Service.Localization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Project.View.MedalShop {
	public class MedalShopScreenMediator : EventMediator {
		[Inject]
		public MedalShopScreenView view { get; set; }

		[Inject]
		public IPurchaseModel purchaseModel { get; set; }

		[Inject]
		public IWalletModel walletModel { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		public override void OnRegister() {
			dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new[] {
				TopBarElements.Medal,
				TopBarElements.Coin,
				TopBarElements.Bullet,
			});

			view.dispatcher.AddListener(MedalShopScreenEvent.Back, OnBack);
			view.dispatcher.AddListener(MedalShopScreenEvent.EffectSound, OnEffectSound);
			base.dispatcher.AddListener(WalletEvent.BalanceUpdated, OnBalanceUpdated);

			dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);

			// Called directly once to show the starting balance; the handler ignores its payload,
			// so null is fine.
			OnBalanceUpdated(null);
			OnCreateList();
		}

		private void OnEffectSound(IEvent payload) {
			// The payload must be a string sound key; anything else throws on the cast.
			var sound = (string)payload.data;
			
			dispatcher.Dispatch(AudioEvent.Play, sound);
		}

		private void OnCreateList() {
			var items = purchaseModel.GetListByType(PurchaseType.Medal);
			// Sorts by ascending Price; List.Sort is not stable, so equal prices may come out in
			// any order.
			items.Sort((vo, purchaseVo) => {
				if (vo.Price < purchaseVo.Price) {
					return -1;
				}

				if (vo.Price > purchaseVo.Price) {
					return 1;
				}

				return 0;
			});
			// GroupBy keeps groups in order of first appearance, so each Id keeps its cheapest
			// entry and the price order survives: A 5, B 2, A 3 becomes B 2, A 3.
			items = items.GroupBy(x => x.Id).Select(group => group.First()).ToList();
			for (var i = 0; i < items.Count; i++) {
				// Name is overwritten as the reward amount, a space and the localized medal word,
				// for example an amount of 100 followed by that word.
				items[i].Name = items[i].Reward.Amount + " " + localizationService.GetText("medal");
				view.AddItem(items[i]);
			}
		}

		private void OnBalanceUpdated(IEvent payload) {
			var balance = walletModel.GetBalance(CurrencyType.Medal);
			view.MedalText.text = balance.ToString();
		}

		private void OnBack(IEvent payload) {
			dispatcher.Dispatch(ScreenEvent.Back);
			Destroy(gameObject);
		}

		public override void OnRemove() {
			view.dispatcher.RemoveListener(MedalShopScreenEvent.Back, OnBack);
			view.dispatcher.RemoveListener(MedalShopScreenEvent.EffectSound, OnEffectSound);
			dispatcher.RemoveListener(WalletEvent.BalanceUpdated, OnBalanceUpdated);
		}
	}
}
