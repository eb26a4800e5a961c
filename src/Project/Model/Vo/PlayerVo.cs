/*
 * Player save data as one serializable object: owned troopers, inventory, level results, wallet,
 * name, level, XP and photo URL.
 */
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Team;
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Mission;
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class PlayerVo
	{
		public List<PlayerTrooperVo> UserTroopers;
		public List<InventoryVo> Inventory;
		public List<ResultVo> Results;
		public WalletVo Wallet;
		public string Name;
		public int Level;
		public float Xp;
        public string PhotoUrl;
	}
}
