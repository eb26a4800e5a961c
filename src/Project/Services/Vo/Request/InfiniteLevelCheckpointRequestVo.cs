using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Model;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	/// <summary>
	/// Running totals of an endless level: kills, civilians, combos and trucks.
	/// </summary>
	[Serializable]
	public class InfiniteLevelCheckpointRequestVo
	{
		public int DeadEnemyCount;
		public int DeadCivilCount;
		public List<ComboVo> ComboList;
		public int DeadTruckCount;

		public InfiniteLevelCheckpointRequestVo(int deadEnemy, int deadCivil, List<ComboVo> combos, int deadTruck)
		{
			DeadEnemyCount = deadEnemy;
			DeadCivilCount = deadCivil;
			ComboList = combos;
			DeadTruckCount = deadTruck;
		}
	}
}
