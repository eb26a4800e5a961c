/*
 * Groups one skill value type, read from the JSON key SkillValueType, with its ordered upgrade
 * steps.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Trooper
{
	[Serializable]
	public class UpgradeListVo
	{
		[JsonProperty(PropertyName = "SkillValueType")]
		public SkillValueType Type;
		public List<UpgradeVo> List;
	}
}
