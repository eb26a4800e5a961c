using System;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	/// <summary>
	/// A daily reward spin; DailyRewardTime is Unix milliseconds in UTC.
	/// </summary>
	[Serializable]
	public class DailyRewardRequestVo
	{
		public bool Paid;
		public long DailyRewardTime;
	}
}
