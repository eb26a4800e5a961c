using System;

namespace Assets.Scripts.Project.Services.Vo
{
	/// <summary>
	/// The store receipt wrapper; only its Payload goes to the server.
	/// </summary>
	[Serializable]
	public class PurchaseRequestUnityVo
	{
		public string Payload;
	}
}
