using System;

namespace Assets.Scripts.Project.Services.Vo
{
	/// <summary>
	/// PurchaseState 0 is a checked, credited purchase; any other value is a failed one.
	/// </summary>
	[Serializable]
	public class PurchaseResponseVo
	{
		public int PurchaseState;
		public string ProductId;
	}
}
