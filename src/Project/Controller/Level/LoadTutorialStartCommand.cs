/*
 * Builds a fixed tutorial mission without loading level data. It removes the InitGame, grenade,
 * pause and buy-grenade bindings and binds TutorialFinished to the restart command, then shows the
 * loading screen and reloads trooper, item, player and config data. After that it creates a
 * hard-coded level, a four-trooper team with raised skills, and weapon inventory.
 * LoadTutorialEndCommand restores every removed binding except InitGame. Order matters: the team
 * is filled from trooperModel and the weapons from itemModel, so both must be loaded first, and
 * weapons can only be given out once the team exists.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Controller.Game;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using CodeStage.AntiCheat.ObscuredTypes;
using Assets.Scripts.Service.Tracking;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LoadTutorialStartCommand : EventCommand
    {
        //Model
        [Inject]
        public IBundleModel bundleModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IResultModel resultModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IConfigModel configModel { get; set; }

        public override void Execute()
        {
            // While these stay unbound, their events start no command for the rest of the
            // tutorial.
            commandBinder.Unbind(SystemEvent.InitGame);
            commandBinder.Unbind(ServerEvent.ThrowGrenade);
            commandBinder.Unbind(ServerEvent.CollectGrenade);
            commandBinder.Unbind(GamePlayEvent.Pause);
            commandBinder.Unbind(ServerEvent.BuyGrenade);
            // Levels dispatch TutorialFinished too; only the tutorial run ends in a restart.
            commandBinder.Bind(GamePlayEvent.TutorialFinished).To<TutorialFinishedCommand>();
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = "LoadingScreen"});
            // Each catalogue is reset and then reloaded. teamModel is only reset, because
            // CreateTeam fills it below.
            trooperModel.Reset();
            trooperModel.Load();
            itemModel.Reset();
            itemModel.Load();
            playerModel.Reset();
            playerModel.Load();
            teamModel.Reset();
            configModel.Load();

            MakeTutorialMissionReady();
            CreateTeam();
            CreateInventoryItems();

            // Adds a result entry keyed by the level built above, with 0 as the value.
            resultModel.Add(missionModel.CurrentLevel, 0);

            trackingService.Event("Tutorial", "Started");
        }

        private void MakeTutorialMissionReady()
        {
            // The tutorial level has Id 1000, an empty CurrencyVo cost and room for five troopers.
            // Its five compulsory quests are ordered by MetaOrder 1 to 5. The CheckNazli and
            // Rescue quests share the MetaKey "CheckNazli".
            missionModel.CurrentLevel = new LevelVo
            {
                Cost = new CurrencyVo(),
                EnvironmentType = EnvironmentType.RuralAreas,
                Id = 1000,
                MaxTrooper = 5,
                TerrainKey = "terrain1",
                SuitStyle = SuitStyle.Combat,
                QuestList = new QuestVo[]
                {
                    new QuestVo
                    {
                        QuestType = QuestType.Destroy,
                        IsCompulsory = true,
                        MetaKey = "ClearTheRoadWithBarrel",
                        MetaOrder = 1
                    },
                    new QuestVo
                    {
                        QuestType = QuestType.CheckNazli,
                        IsCompulsory = true,
                        MetaOrder = 2,
                        MetaKey = "CheckNazli"

                    },
                    new QuestVo
                    {
                        QuestType = QuestType.Clear,
                        IsCompulsory = true,
                        MetaOrder = 3,
                        MetaKey = "ClearTheRoad"
                    },
                    new QuestVo
                    {
                        QuestType = QuestType.Rescue,
                        IsCompulsory = true,
                        MetaOrder = 4,
                        MetaKey = "CheckNazli"
                    },
                    new QuestVo
                    {
                        QuestType = QuestType.GoTo,
                        IsCompulsory = true,
                        MetaKey = "GotoExtractionPoint",
                        MetaOrder = 5
                    }
                }
            };
        }

        /// <summary>
        /// For each of the four keys, adds that trooper to the team and assigns it. It then
        /// upgrades Speed three times and each of Accuracy, Attack, Range and Health eight times.
        /// That is 3 + 8 × 4 = 35 upgrade calls per trooper and 140 in all.
        /// </summary>
        private void CreateTeam()
        {
            var trooperDept=new List<string>()
            {
                "char07",
                "char03",
                "char04",
                "char05"
            };
            foreach (var t in trooperDept)
            {
                // teamModel.GetByKey below only finds the trooper after this Add.
                teamModel.Add(trooperModel.GetByKey(t));
                teamModel.Assign(t);
                for (var i = 0; i < 3; i++)
                {
                    teamModel.GetByKey(t).UpgradeSkillLevel(SkillValueType.Speed);
                }
                for (var i = 0; i < 8; i++)
                {
                    teamModel.GetByKey(t).UpgradeSkillLevel(SkillValueType.Accuracy);
                    teamModel.GetByKey(t).UpgradeSkillLevel(SkillValueType.Attack);
                    teamModel.GetByKey(t).UpgradeSkillLevel(SkillValueType.Range);
                    teamModel.GetByKey(t).UpgradeSkillLevel(SkillValueType.Health);
                }
            }
        }

        /// <summary>
        /// Adds two m16 entries, one m60 and one m110, then sets each team member's weapon to an
        /// inventory entry's Id. GetByKey returns an indexable collection, and [0] takes its first
        /// entry. So char07 and char03 both receive the Id of the first m16 entry.
        /// </summary>
        private void CreateInventoryItems()
        {
            inventoryModel.Add(itemModel.GetByKey("m16"), 0);
            inventoryModel.Add(itemModel.GetByKey("m16"), 0);
            inventoryModel.Add(itemModel.GetByKey("m60"), 0);
            inventoryModel.Add(itemModel.GetByKey("m110"), 0);

            teamModel.GetByKey("char07").WeaponInventoryId = inventoryModel.GetByKey("m16")[0].Id;
            var vo = teamModel.GetByKey("char03");
            vo.WeaponInventoryId = inventoryModel.GetByKey("m16")[0].Id;
            var vo2 = teamModel.GetByKey("char04");
            vo2.WeaponInventoryId = inventoryModel.GetByKey("m60")[0].Id;
            var vo3 = teamModel.GetByKey("char05");
            vo3.WeaponInventoryId = inventoryModel.GetByKey("m110")[0].Id;
        }
    }
}
