using System;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	/// <summary>
	/// The level result the server computed, with the experience earned, the new player level (-1
	/// for none) and a trooper given with its weapon's inventory id (0 for none).
	/// </summary>
	[Serializable]
	public class ResultResponseVo : ResultVo
	{
		public float EarnedXp;
		public int NextUserLevel;
		public string TrooperKey;
		public int InventoryId;
	}
}
