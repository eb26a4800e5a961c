/*
 * Score and XP tables, plus point values for kills, civil and truck deaths and combos, and a
 * revive cost.
 */
using Assets.Scripts.Project.Enums;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class ConfigInitVo
	{
		public List<ScoreVo> ScoreList;
		public List<XpVo> XpList;
		public int KillPoint;
		public int DeathCivilPoint;
		public int DeathTruckPoint;
		public int ComboPoint;
		public int ReviveCost { get; set; }
	}
}
