/*
 * One daily reward of a given type, currency, item and amount; ListOrder is not serialized.
 */
using Assets.Scripts.Project.Enums;
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class DailyRewardVo
	{
		public string MetaKey;
		public DailyRewardType RewardType;
		public CurrencyType CurrencyType;
		public string ItemKey;
		public int RewardAmount;
		[NonSerialized]
		public int ListOrder;
	}
}
