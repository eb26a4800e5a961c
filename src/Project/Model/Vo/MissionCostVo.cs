/*
 * A cost amount, with its currency given as a string.
 */
using System;
namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class MissionCostVo
	{
		public int Amount;
		public string Currency;
	}
}
