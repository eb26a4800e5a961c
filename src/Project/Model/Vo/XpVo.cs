/*
 * An XP amount paired with an id.
 */
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class XpVo
	{
		public int Id;
		public int Xp;
	}
}
