using System;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	/// <summary>
	/// The wallet after a paid revive and the cost of the next one.
	/// </summary>
	[Serializable]
	public class ReviveResponseVo
	{
		public WalletVo Wallet;
		public int NextReviveCost;
	}
}
