/*
 * Result data for a finished level: level id, medal index list, civil and enemy deaths and
 * completed quests; the empty constructor serves deserialization.
 */
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class ResultRequestVo
	{
		public int LevelId;
		public string MedalIndexList;
		public int DeadCivil;
		public int DeadEnemy;
		public int CompletedQuest;

		public ResultRequestVo()
		{
		}

		public ResultRequestVo(int levelId, string medalIndexList, int deadCivil, int deadEnemy, int completedQuest)
		{
			LevelId = levelId;
			MedalIndexList = medalIndexList;
			DeadCivil = deadCivil;
			DeadEnemy = deadEnemy;
			CompletedQuest = completedQuest;
		}
	}
}
