using System;

namespace Assets.Scripts.Project.Services.Vo
{
	/// <summary>
	/// Gives the inventory item to the trooper with that key.
	/// </summary>
	[Serializable]
	public class GiveItemRequestVo
	{
		public int InventoryId;
		public string TrooperKey;

		public GiveItemRequestVo(int inventoryId, string trooperKey)
		{
			InventoryId = inventoryId;
			TrooperKey = trooperKey;
		}
	}
}
