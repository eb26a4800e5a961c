/*
 * Builds the player's team in the scene once, when a CreateTeam event arrives. Each assigned
 * trooper gets an instance of the view's template, stats taken from its skill values, a weapon
 * from the inventory, the current infinite level's suit and its own head mesh. The troopers are
 * spread in a ring around the spawner, and then the captain is moved to a random spawn point. If
 * no captain is set, the mediator opens the loading screen and returns to the lobby instead of
 * dispatching TeamCreated.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.dispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.PostProcessing;

namespace Assets.Scripts.Project.Entity.Trooper
{
    public class InfiniteTrooperSpawnerMediator : EventMediator
    {
        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public InfiniteTrooperSpawner view { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.CreateTeam, CreateTeam);
        }

        private void CreateTeam()
        {
            // An empty team list leaves the listener registered, so a later CreateTeam can try
            // again. Past this point the listener is removed, so the team is built only once.
            if (teamModel.List.Count == 0)
            {
                Debug.LogWarning("Mission Trooper List is empty.");
                return;
            }

            dispatcher.RemoveListener(TrooperEvent.CreateTeam, CreateTeam);

            for (var i = 0; i < teamModel.AssignedList.Count; i++)
            {
                var assignedTrooperVo = teamModel.AssignedList[i];

                var o = Instantiate(view.TrooperTemplate);

                var trooper = o.GetComponent<Trooper>();
                // Links the assigned vo to its scene object before SetVo hands the vo to the
                // trooper.
                assignedTrooperVo.TrooperObject = o;

                o.transform.localScale = Vector3.one * 1.2f;

                // Spreads troopers evenly on a circle using an integer step. For example, with 4
                // troopers the step is 90, so trooper 2 points at 180 degrees. With 7 troopers the
                // step is 360/7 = 51, which leaves a small gap. Each direction is then scaled by a
                // random 0.5 to 3.5 units.
                var originalRotation = Quaternion.AngleAxis((360 / teamModel.AssignedList.Count) * i, Vector3.up) * Vector3.forward;
                var targetPosition = originalRotation * Random.Range(0.5f, 3.5f);
                trooper.SetAbility(new AbilityVo
                {
                    Armor = assignedTrooperVo.PlayerTrooper.GetSkillValue(Enums.SkillValueType.Health),
                    Attack = assignedTrooperVo.PlayerTrooper.GetSkillValue(Enums.SkillValueType.Attack),
                    MetaRange = assignedTrooperVo.PlayerTrooper.GetSkillValue(Enums.SkillValueType.Range),
                    Speed = assignedTrooperVo.PlayerTrooper.GetSkillValue(Enums.SkillValueType.Speed),
                    Accuracy = assignedTrooperVo.PlayerTrooper.GetSkillValue(Enums.SkillValueType.Accuracy)
                });
                // The ring offset is applied to the spawner's own position, and the spawner
                // transform is passed as the first argument.
                trooper.Locate(view.transform, view.transform.position + targetPosition);
                trooper.SetWeapon(inventoryModel.GetById(assignedTrooperVo.PlayerTrooper.WeaponInventoryId));
                // Every trooper gets the suit style of the current infinite level rather than a
                // suit of its own.
                trooper.SetSuit(trooperModel.GetSuitData(infiniteLevelModel.CurrentLevel.SuitStyle));
                trooper.SetHead(assignedTrooperVo.PlayerTrooper.Trooper.Asset.HeadModel);
                trooper.SetVo(assignedTrooperVo);
            }

            // This is the same count that NpcTrooperMediator.OnDead lowers by one per death.
            gameModel.TeamCount = teamModel.AssignedList.Count;
            // Without a captain the level cannot start. The loading panel is shown, the lobby is
            // opened, the level is cleared, and TeamCreated is never sent.
            if(teamModel.Captain == null)
            {
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo{Name = "LoadingScreen"});
                dispatcher.Dispatch(SystemEvent.OpenLobby);
                dispatcher.Dispatch(GamePlayEvent.ClearLevel);
                return;
            }
            // Overrides the captain's ring position with one of the spawn point children.
            teamModel.Captain.GetComponent<Trooper>().Locate(view.transform, view.GetRandomSpawnPoint());
            // The captain icon is shown only when there is more than one trooper to tell apart.
            if(gameModel.TeamCount > 1)
            {
                teamModel.Captain.GetComponentInChildren<CaptainIconView>().Show();
            }
            dispatcher.Dispatch(TrooperEvent.TeamCreated);
        }

        public override void OnRemove()
        {
            // Removing the listener again covers the case where CreateTeam returned early and left
            // it registered.
            dispatcher.RemoveListener(TrooperEvent.CreateTeam, CreateTeam);
        }
    }
}
