/*
 * Bundles XP and score group data, both set once through the constructor.
 */
using Assets.Scripts.Project.Enums;
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class GameStaticsVo
	{
		public XpGroupVo XpData;
		public ScoreGroupVo ScoreData;

		public GameStaticsVo(XpGroupVo xpData, ScoreGroupVo scoreData)
		{
			XpData = xpData;
			ScoreData = scoreData;
		}
	}
}
