/*
 * Request body carrying one purchase id, set by the constructor.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	[Serializable]
	public class PurchaseBulletRequestVo
	{
		public string Id;

		public PurchaseBulletRequestVo(string id)
		{
			Id = id;
		}
	}
}
