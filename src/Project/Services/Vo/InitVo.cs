/*
 * Plain serializable holder with one public field for each of the ten sections of the init answer,
 * so a single deserialization fills them all, each from the JSON key that matches its name.
 */
using System;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Service.Ad.Vo;

namespace Assets.Scripts.Project.Services.Vo
{
	/// <summary>
	/// The "init" answer: every catalogue the models load plus the player's own data.
	/// </summary>
	[Serializable]
	public class InitVo
	{
		public SettingsVo SettingsData;
		public ConfigInitVo ConfigData;
		public DailyRewardListVo DailyRewardData;
		public AdServiceData AdServiceData;
		public ItemGroupVo ItemData;
		public MissionGroupVo MissionData;
		public InfiniteLevelDataVo InfiniteLevelData;
		public TrooperGroupVo TrooperData;
		public PlayerVo UserData;
		public PurchaseGroupVo PurchaseData;
	}
}
