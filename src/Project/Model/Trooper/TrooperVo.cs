/*
 * Describes one trooper: its key, unlock level, upgrade lists per skill, default weapon, skill
 * type and a runtime asset link.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Trooper
{
	[Serializable]
	public class TrooperVo
	{
		public string MetaKey;
		public int UnlockLevel;
		public List<UpgradeListVo> UpgradeList;
		[NonSerialized]
		private Dictionary<SkillValueType, UpgradeListVo> UpgradeMap;
		public string DefaultWeaponKey;
		[JsonProperty(PropertyName = "SkillType")]
		public SkillType SkillType;

		[NonSerialized]
		public TrooperAssetVo Asset;

		/// <summary>
		/// Must run before the skill getters; a repeated skill value type makes Add throw.
		/// </summary>
		public void Init()
		{
			UpgradeMap = new Dictionary<SkillValueType, UpgradeListVo>();

			foreach (var item in UpgradeList)
			{
				UpgradeMap.Add(item.Type, item);
			}
		}

		public UpgradeVo GetSkillUpgradeLevel(SkillValueType type, int level)
		{
			// Levels are 1-based: with three upgrades, level 3 reads List[2], and GetSkillMaxLevel
			// returns 3.
			return UpgradeMap[type].List[level - 1];
		}

		public int GetSkillMaxLevel(SkillValueType type)
		{
			return UpgradeMap[type].List.Count;
		}
	}
}
