/*
 * Serializable score group type that declares no members.
 */
using Assets.Scripts.Project.Enums;
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class ScoreGroupVo
	{
	}
}
