using System;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	/// <summary>
	/// The prize the server picked (a DailyRewardVo MetaKey), the free spin time in Unix
	/// milliseconds, the inventory id of an item prize (0 for currency) and the punch score.
	/// </summary>
	[Serializable]
	public class DailyRewardResponseVo
	{
		public bool Paid;
		public string RewardKey;
		public long DailyRewardTime;
		public int InventoryId;
		public int Score;
	}
}
