using System;

namespace Assets.Scripts.Project.Services.Vo
{
	/// <summary>
	/// Body of the grenade and missile pack purchases; Id is the shop item's MetaKey.
	/// </summary>
	[Serializable]
	public class BuyGrenadeRequestVo
	{
		public string Id;

		public BuyGrenadeRequestVo(string id)
		{
			Id = id;
		}
	}
}
