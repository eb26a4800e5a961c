using System;

namespace Assets.Scripts.Project.Services.Vo
{
	/// <summary>
	/// A store purchase sent for checking: the receipt payload, the currency code, the product id
	/// and the localized price.
	/// </summary>
	[Serializable]
	public class PurchaseCoinRequestVo
	{
		public string Payload;
		public string Currency;
		public string ProductId;
		public string Price;

		public PurchaseCoinRequestVo(string payload, string isoCurrencyCode, string productId, string localizedPrice)
		{
			Payload = payload;
			Currency = isoCurrencyCode;
			ProductId = productId;
			Price = localizedPrice;
		}
	}
}
