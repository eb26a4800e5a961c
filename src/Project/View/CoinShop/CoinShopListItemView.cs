/*
 * Shows one coin shop offer, with its name, price, coin reward and icon, all filled in when Vo is
 * assigned. A tap dispatches PurchasingEvent.Started, which CoinShopListItemMediator handles.
 */
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.Services;
using TMPro;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.CoinShop
{
	public class CoinShopListItemView : ModelView
	{
		public TextMeshProUGUI Name;
		public TextMeshProUGUI Price;
		public TextMeshProUGUI Reward;
		public Image Icon;

		private PurchaseVo _vo;

		public PurchaseVo Vo
		{
			get => _vo;
			set
			{
				_vo = value;
				Name.text = value.Name;
				Price.text = value.LocalizedCurrency;
				// The reward amount is followed by an inline TextMeshPro sprite tag, so 500 shows
				// as 500 plus the coin icon.
				Reward.text = value.Reward.Amount + "<sprite name=coin_shop>";
				Icon.sprite = value.Thumbnail;
				// A price string of exactly "0" is replaced by the localized "Free" text, and the
				// Facebook row relies on this.
				if (value.LocalizedCurrency == "0") Price.text = model.GetText("Free");
			}
		}

		public void OnPurchaseItem()
		{
			dispatcher.Dispatch(PurchasingEvent.Started);
		}
	}
}
