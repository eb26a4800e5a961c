/*
 * A currency balance split into free Amount and PurchasedAmount; the empty constructor lets
 * deserializers create it, and the other sets the type and the free amount.
 */
using System;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class CurrencyVo
	{
		[JsonProperty(PropertyName = "CurrencyType")]
		public CurrencyType CurrencyType;

		public int Amount;
		public int PurchasedAmount;

		public CurrencyVo(CurrencyType currencyType, int amount)
		{
			CurrencyType = currencyType;
			Amount = amount;
		}

		public CurrencyVo()
		{
		}
	}
}
