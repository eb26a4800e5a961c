using System;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	/// <summary>
	/// The inventory id now held by the trooper and the one it held before.
	/// </summary>
	[Serializable]
	public class GiveItemResponseVo
	{
		public int NewItemId;
		public int OldItemId;
	}
}
