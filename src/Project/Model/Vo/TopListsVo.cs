/*
 * The top list for one level, plus the user's own entry.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class TopListsVo
	{
		public int LevelId;
		public TopListVo UserScoreVo;
		public List<TopListVo> TopList;
	}
}
