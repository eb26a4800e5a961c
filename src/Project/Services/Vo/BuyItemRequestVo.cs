/*
 * Request body carrying the key of a single item to buy.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class BuyItemRequestVo
	{
		public string ItemKey;

		public BuyItemRequestVo(string itemKey)
		{
			ItemKey = itemKey;
		}
	}
}
