/*
 * A score amount for one score type, read from the JSON key ScoreType.
 */
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class ScoreVo
	{
		[JsonProperty(PropertyName = "ScoreType")]
		public ScoreType Type;
		public int Score;
	}
}
