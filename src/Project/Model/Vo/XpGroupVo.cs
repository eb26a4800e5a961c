/*
 * Serializable XP group type that declares no members.
 */
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class XpGroupVo
	{
	}
}
