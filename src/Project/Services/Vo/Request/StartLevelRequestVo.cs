using System;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	/// <summary>
	/// Level is a story level id, or an endless level id for the endless start.
	/// </summary>
	[Serializable]
	public class StartLevelRequestVo
	{
		public int Level;

		public StartLevelRequestVo()
		{
		}

		public StartLevelRequestVo(int levelId)
		{
			Level = levelId;
		}
	}
}
