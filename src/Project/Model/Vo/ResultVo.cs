/*
 * Stores a level result and exposes the medal indexes, which are kept as a comma-separated string,
 * as a list of integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Model.Mission;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class ResultVo
	{
		/// <summary>
		/// Excluded from JSON, so it is never read from or written to server data.
		/// </summary>
		[JsonIgnore]
		public int Id;
		public int Score;
		public int Star;
		public bool IsLevelCompleted;
		public int LevelId;
		[NonSerialized]
		public LevelVo Level;
		public string MedalIndexList;
		public int MedalCount;

		public ResultVo()
		{
		}

		public ResultVo(int score, int star, bool completed, int levelId, int medalCount, string medalIndexList)
		{
			Score = score;
			Star = star;
			IsLevelCompleted = completed;
			LevelId = levelId;
			MedalCount = medalCount;
			MedalIndexList = medalIndexList;
		}

		[JsonIgnore]
		public List<int> CollectedIndexList
		{
			// Builds a new list on each read, so changing that list leaves MedalIndexList as it
			// was; blank or non-numeric parts are skipped, so "1,,x,3" gives [1, 3].
			get
			{
				var list = new List<int>();
				if (MedalIndexList == null)
				{
					return list;
				}

				var arr = MedalIndexList.Split(',');
				for (var i = 0; i < arr.Length; i++)
				{
					int val;
					if (int.TryParse(arr[i], out val))
					{
						list.Add(val);
					}
				}

				return list;
			}
			// Writing [2, 5] stores "2,5".
			set { MedalIndexList = string.Join(",", value.Select(x => x.ToString()).ToArray()); }
		}
	}
}
