/*
 * Serializable request naming a trooper by its key and the SkillValueType to upgrade, both set in
 * the constructor.
 */
using System;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class UpgradeTrooperRequestVo
	{
		public string TrooperKey;
		public SkillValueType SkillValueType;

		public UpgradeTrooperRequestVo(string trooperKey, SkillValueType type)
		{
			TrooperKey = trooperKey;
			SkillValueType = type;
		}
	}
}
