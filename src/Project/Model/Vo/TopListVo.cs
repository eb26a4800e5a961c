/*
 * One top list entry: score, order, display name and photo URL.
 */
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class TopListVo
	{
		public int Score;
		public int MetaOrder;
		public string DisplayName;
		public string PhotoUrl;
	}
}
