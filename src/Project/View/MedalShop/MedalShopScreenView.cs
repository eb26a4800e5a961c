/*
 * Clones a hidden template under Content for each medal pack passed to AddItem and hands the pack
 * to the clone. The back button dispatches EffectSound with "button" and then Back.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.View;
using strange.extensions.dispatcher.eventdispatcher.api;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Project.View.MedalShop {
	/// <summary>
	/// Medal packs listed under Content, each a copy of ItemTemplate, and the medal balance.
	/// </summary>
	public class MedalShopScreenView : ModelView, IPanelView {
		public MedalShopListItemView ItemTemplate;
		public Transform Content;
		public TextMeshProUGUI MedalText;

		public IPanelVo vo { get; set; }

		IEventDispatcher IPanelView.dispatcher {
			get { return base.dispatcher; }
		}

		protected override void Start() {
			base.Start();
			// The template is hidden at Start so only clones show. Each clone copies the
			// template's active state, so AddItem switches it on explicitly.
			ItemTemplate.gameObject.SetActive(false);
		}

		public void AddItem(PurchaseVo purchaseVo) {
			var item = Instantiate(ItemTemplate.gameObject, Content).GetComponent<MedalShopListItemView>();
			item.gameObject.SetActive(true);
			item.Vo = purchaseVo;
		}

		public void OnBackClick() {
			dispatcher.Dispatch(MedalShopScreenEvent.EffectSound, "button");
			dispatcher.Dispatch(MedalShopScreenEvent.Back);
		}
	}
}
