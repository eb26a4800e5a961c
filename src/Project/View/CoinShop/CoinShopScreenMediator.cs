/*
 * Builds the coin shop when the screen registers. It shows the coin counter in the top bar, hides
 * the trooper, and fills the view with coin offers sorted by price, with duplicates removed and
 * names localized. Players not linked to Facebook also get a free Facebook-login row at the top,
 * and that row is removed from the view once a Facebook link succeeds. Back closes the screen and
 * destroys this object, and sound requests are forwarded to the audio system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Service.Localization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.CoinShop
{
	// ReSharper disable once ClassNeverInstantiated.Global
	public class CoinShopScreenMediator : EventMediator
	{
		[Inject]
		public CoinShopScreenView view { get; set; }

		[Inject]
		public IPurchaseModel purchaseModel { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public IPlayerModel playerModel { get; set; }

		private List<PurchaseVo> _itemsByType;

		public override void OnRegister()
		{
			dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBar.TopBarElements[]
			{
				TopBar.TopBarElements.Coin
			});
			view.dispatcher.AddListener(CoinShopScreenEvent.Back, OnBack);
			view.dispatcher.AddListener(CoinShopScreenEvent.EffectSound, OnEffectSound);
			// The link-success listener is only needed while the account is unlinked, because that
			// is the only case where the Facebook row exists.
			if (!playerModel.Settings.ConnectedFb) dispatcher.AddListener(ServerResponseEvent.LinkFacebookSuccess, OnLoggedIn);

			dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
			OnCreateList();
		}

		private void OnLoggedIn(IEvent payload)
		{
			view.RemoveFreeCoin();
		}

		private void OnEffectSound(IEvent payload)
		{
			var clipName = (string)payload.data;
			dispatcher.Dispatch(AudioEvent.Play, clipName);
		}

		private void OnCreateList()
		{
			var vos = purchaseModel.GetListByType(Enums.PurchaseType.Coin);
			// Sorting ascending first means the de-duplication below keeps the cheapest entry of
			// each Id, because GroupBy keeps the sorted order.
			vos.Sort((vo, purchaseVo) =>
			{
				if (vo.Price < purchaseVo.Price) return -1;
				if (vo.Price > purchaseVo.Price) return 1;
				return 0;
			});
			// For two offers with Id "pack" priced 2 and 3, only the price-2 offer remains; equal
			// prices leave either one.
			vos = vos.GroupBy(x => x.Id).Select(Enumerable.First).ToList();
			if (!playerModel.Settings.ConnectedFb)
				vos.Insert(0, new PurchaseVo()
				{
					MetaKey = "facebook",
					Type = Enums.PurchaseType.Coin,
					Price = 0,
					Id = "facebook",
					Name = "facebook",
					Thumbnail = view.CoinFace,
					Reward = new CurrencyVo(Enums.CurrencyType.Coin, 500),
					LocalizedCurrency = "0"
				});

			for (var i = 0; i < vos.Count; i++)
			{
				// Display names are replaced with localized text keyed by each offer's Id,
				// including the "facebook" placeholder.
				vos[i].Name = localizationService.GetText(vos[i].Id);
				view.AddItem(vos[i]);
			}
		}

		private void OnBack(IEvent payload)
		{
			dispatcher.Dispatch(ScreenEvent.Back);
			UnityEngine.Object.Destroy(gameObject);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(CoinShopScreenEvent.Back, OnBack);
			view.dispatcher.RemoveListener(CoinShopScreenEvent.EffectSound, OnEffectSound);
			dispatcher.RemoveListener(ServerResponseEvent.LinkFacebookSuccess, OnLoggedIn);
		}
	}
}
