using System;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	/// <summary>
	/// The bought item and the inventory id the server gave it.
	/// </summary>
	[Serializable]
	public class BuyItemResponse
	{
		public string ItemKey;
		public int InventoryId;
	}
}
