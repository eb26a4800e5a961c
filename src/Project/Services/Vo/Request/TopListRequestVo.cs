using System;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	/// <summary>
	/// Asks for Count entries of one endless level's list; LevelId 0 asks for every level's list.
	/// </summary>
	[Serializable]
	public class TopListRequestVo
	{
		public int Count;
		public int LevelId;

		public TopListRequestVo(int count, int levelId)
		{
			Count = count;
			LevelId = levelId;
		}
	}
}
