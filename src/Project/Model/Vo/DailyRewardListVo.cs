/*
 * A list of daily rewards with a price and a duration.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class DailyRewardListVo
	{
		public List<DailyRewardVo> GroupList;
		public int Price;
		public int Duration;
	}
}
