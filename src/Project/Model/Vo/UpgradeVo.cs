/*
 * One upgrade step: level, XP, value and item cost; PriceMap is not serialized and stays null
 * until something assigns it.
 */
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class UpgradeVo
	{
		public int Level;
		public int Xp;
		public float Value;
		public string UpgradeItemKey;
		public int UpgradeItemCount;
		[NonSerialized]
		public Dictionary<CurrencyType, int> PriceMap;
	}
}
