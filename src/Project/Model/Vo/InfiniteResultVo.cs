using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class InfiniteResultVo
	{
		public int LevelId;
		public string MedalIndexList;
		public int DeadCivil;
		public int DeadEnemy;
		public int CompletedQuest;

		public InfiniteResultVo(int levelId, string medalIndexList, int deadCivil, int deadEnemy, int completedQuest)
		{
			LevelId = levelId;
			MedalIndexList = medalIndexList;
			DeadCivil = deadCivil;
			DeadEnemy = deadEnemy;
			CompletedQuest = completedQuest;
		}
	}
}
