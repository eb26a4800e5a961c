/*
 * Builds the coin pack list by cloning a hidden template for each AddItem call. It keeps every
 * clone in a list so one offer can be found and removed later. The back button dispatches
 * EffectSound with "button" and then Back.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.View;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.View.CoinShop
{
	/// <summary>
	/// Coin packs listed under Content, each a copy of ItemTemplate.
	/// </summary>
	public class CoinShopScreenView : ModelView, IPanelView
	{
		public CoinShopListItemView ItemTemplate;
		public Transform Content;
		public Sprite CoinFace;

		private readonly List<CoinShopListItemView> _items = new List<CoinShopListItemView>();

		public IPanelVo vo { get; set; }

		IEventDispatcher IPanelView.dispatcher
		{
			get { return base.dispatcher; }
		}

		protected override void Start()
		{
			base.Start();
			ItemTemplate.gameObject.SetActive(false);
		}

		public void AddItem(PurchaseVo purchaseVo)
		{
			var item = Instantiate(ItemTemplate.gameObject, Content).GetComponent<CoinShopListItemView>();
			// A clone copies the template's active state, so each one is switched on explicitly.
			item.gameObject.SetActive(true);
			item.Vo = purchaseVo;
			_items.Add(item);
		}

		/// <summary>
		/// Takes the free-coins offer off the list once a Facebook account is linked.
		/// </summary>
		public void RemoveFreeCoin()
		{
			// Matches on MetaKey "facebook". Only the first match is removed, and if there is none
			// the call does nothing.
			var item = _items.Find(i => i.Vo.MetaKey == "facebook");
			if (item == null) return;
			_items.Remove(item);
			Destroy(item.gameObject);
		}

		public void OnBackClick()
		{
			dispatcher.Dispatch(CoinShopScreenEvent.EffectSound, "button");
			dispatcher.Dispatch(CoinShopScreenEvent.Back);
		}
	}
}
