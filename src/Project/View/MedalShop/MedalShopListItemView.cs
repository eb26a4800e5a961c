/*
 * Shows one medal pack and raises the purchase-start event for its mediator when clicked.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.MedalShop {
	public class MedalShopListItemView : ModelView {
		public TextMeshProUGUI Name;
		public TextMeshProUGUI Price;
		public TextMeshProUGUI Reward;
		public Image Icon;

		private PurchaseVo _vo;

		public PurchaseVo Vo {
			get => _vo;
			// Setting Vo fills every field at once, and value must be non-null. A price of exactly
			// "0" shows the localized Free text instead.
			set {
				_vo = value;
				Name.text = value.Name;
				Price.text = value.LocalizedCurrency;
				Reward.text = string.Empty;
				Icon.sprite = value.Thumbnail;

				if (value.LocalizedCurrency == "0") {
					Price.text = model.GetText("Free");
				}
			}
		}

		public void OnPurchaseItem() {
			// Clicks before Vo is assigned are ignored.
			if (_vo == null) {
				return;
			}
			dispatcher.Dispatch(PurchasingEvent.Started);
		}
	}
}
