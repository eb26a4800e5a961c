/*
 * Listens for the team-creation event and spawns one trooper object per entry of
 * `teamModel.AssignedList` from the view's template. The troopers are spread in a ring around this
 * spawner, and each one receives that entry's skill values, weapon, suit, head and the entry
 * itself. Spawning starts only when `teamModel.List` is non-empty. The listener is removed only
 * after that check passes. Afterwards the team count is stored, and either the player is sent back
 * to the lobby when no captain exists, or the captain icon is shown for teams larger than one and
 * `TeamCreated` is dispatched.
 */
using System.Linq;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Trooper
{
    public class TrooperSpawnerMediator : EventMediator
    {
        [Inject] public ITrooperModel trooperModel { get; set; }
        [Inject] public ITeamModel teamModel { get; set; }
        [Inject] public IInventoryModel inventoryModel { get; set; }
        [Inject] public IMissionModel missionModel { get; set; }
        [Inject] public IGameModel gameModel { get; set; }
        [Inject] public TrooperSpawner view { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.CreateTeam, CreateTeam);
        }

        private void CreateTeam()
        {
            // Returning before `RemoveListener` keeps this handler subscribed, so a later
            // `CreateTeam` dispatch can try again.
            if (teamModel.List.Count == 0)
            {
                Debug.LogWarning("Mission Trooper List is empty.");
                return;
            }

            // Unsubscribing before spawning makes the loop run at most once per registration, even
            // if `CreateTeam` is dispatched again.
            dispatcher.RemoveListener(TrooperEvent.CreateTeam, CreateTeam);

            for (var index = 0; index < teamModel.AssignedList.Count; index++)
            {
                var item = teamModel.AssignedList[index];
                var clone = Instantiate(view.TrooperTemplate);
                var script = clone.GetComponent<Trooper>();

                // The spawned object is stored back on the team entry, so other code can reach the
                // scene object through it.
                item.TrooperObject = clone;
                clone.transform.localScale = Vector3.one * 1.2f;

                // The angle step uses integer division. For example, 7 troopers give 360 / 7 = 51
                // degrees per step, so index 6 sits at 306 degrees, not 308.6.
                var forward = Quaternion.AngleAxis(360 / teamModel.AssignedList.Count * index, Vector3.up) * Vector3.forward;

                // Each trooper lands between 0.5 and 3.5 units from the spawner along its ring
                // direction, so the ring radius varies per trooper.
                var offset = forward * Random.Range(.5f, 3.5f);

                script.SetAbility(new AbilityVo()
                {
                    Armor = item.PlayerTrooper.GetSkillValue(SkillValueType.Health),
                    Attack = item.PlayerTrooper.GetSkillValue(SkillValueType.Attack),
                    MetaRange = item.PlayerTrooper.GetSkillValue(SkillValueType.Range),
                    Speed = item.PlayerTrooper.GetSkillValue(SkillValueType.Speed),
                    Accuracy = item.PlayerTrooper.GetSkillValue(SkillValueType.Accuracy),
                });

                // `Locate` receives this spawner's transform and the world position offset from
                // it.
                script.Locate(transform, transform.position + offset);
                script.SetWeapon(inventoryModel.GetById(item.PlayerTrooper.WeaponInventoryId));
                script.SetSuit(trooperModel.GetSuitData(missionModel.CurrentLevel.SuitStyle));
                script.SetHead(item.PlayerTrooper.Trooper.Asset.HeadModel);
                script.SetVo(item);
            }

            // `TeamCount` is set before the captain check because the branch below reads it.
            gameModel.TeamCount = teamModel.AssignedList.Count;

            // The captain is read only after every trooper has been set up. If it is still null,
            // the loading screen opens, the lobby opens, the level is cleared, and `TeamCreated`
            // is never dispatched.
            if (teamModel.Captain == null)
            {
                // IF Trooper creation failed, you start from the lobby
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo()
                {
                    Name = "LoadingScreen"
                });
                dispatcher.Dispatch(SystemEvent.OpenLobby);
                dispatcher.Dispatch(GamePlayEvent.ClearLevel);
            }
            else
            {
                // The captain icon is shown only when more than one trooper was spawned.
                if (gameModel.TeamCount > 1)
                {
                    teamModel.Captain.GetComponentInChildren<CaptainIconView>().Show();
                }

                dispatcher.Dispatch(TrooperEvent.TeamCreated);
            }
        }

        /// <summary>
        /// Also removes the listener here, covering the case where `CreateTeam` never got past its
        /// empty-list check.
        /// </summary>
        public override void OnRemove()
        {
            dispatcher.RemoveListener(TrooperEvent.CreateTeam, CreateTeam);
        }
    }
}
