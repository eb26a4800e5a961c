using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	/// <summary>
	/// The points of a finished endless level and that level's top list.
	/// </summary>
	[Serializable]
	public class InfiniteLevelFinishResponseVo
	{
		public int KillEnemyPoint;
		public int ExplodedTruckPoint;
		public int DeadCivilPoint;
		public List<ComboVo> ComboPointList;
		public TopListsVo ToplistWithLevelResponseVo;
	}
}
