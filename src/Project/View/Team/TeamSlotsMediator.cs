/*
 * Fills and maintains the team selection slots, which are this object's child transforms, each
 * carrying a TeamTrooperView. When the team screen opens, it hides every slot and disbands the
 * model's team. It then assigns the highest-skill troopers up to the current level's cap and shows
 * them in the model's assigned order. Later events swap the trooper in the chosen slot, empty the
 * selected trooper's slot, or refresh weapons. _map links trooper keys to slot views so a disband
 * can find its slot. Slots are matched positionally: the i-th child shows the i-th assigned
 * trooper, so there must be at least as many children as assigned troopers.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Enums;
using strange.extensions.mediation.impl;
using UnityEngine;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Core.Manager.Screen;


namespace Assets.Scripts.Project.View.Team
{
    public class TeamSlotsMediator : EventMediator
    {
        [Inject]
        public TeamSlotsView view { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        /// <summary>
        /// Trooper key to the slot view showing it; filled by SetSlot, emptied by ClearTeam, and
        /// trimmed when a trooper is disbanded or swapped out.
        /// </summary>
        private Dictionary<string, TeamTrooperView> _map;

        /// <summary>
        /// Slot chosen through a ChangeTrooperVo event; OnChangeTrooper reads its TrooperView, so a
        /// non-null ChangeTrooperVo must arrive before any ChangeTrooper.
        /// </summary>
        public TeamTrooperVo SellectedTrooperVo;

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.GoSelectTeamScreen, OnSelectTeam);
            dispatcher.AddListener(ScreenEvent.OpenPanel, OnOpenPanel);
            dispatcher.AddListener(TrooperEvent.ChangeTrooper, OnChangeTrooper);
            dispatcher.AddListener(TrooperEvent.ChangeTrooperVo, ChangeSellectedTrooperVo);
            dispatcher.AddListener(TrooperEvent.DisbandTrooper, OnDisbandTrooper);
            dispatcher.AddListener(GamePlayEvent.UpdateInventory, OnUpdateInventory);
            dispatcher.AddListener(GamePlayEvent.RandomSellectTrooper, OnRandomSellectTrooper);

            _map = new Dictionary<string, TeamTrooperView>();
        }

        private void OnRandomSellectTrooper()
        {
            // Picks the first active slot in child order that holds a trooper and selects it;
            // inactive slots and slots emptied by an eject are skipped.
            foreach (Transform item in transform)
            {
                if (item.gameObject.activeSelf && item.GetComponent<TeamTrooperView>().Vo != null)
                {
                    // The slot's world position is converted to screen coordinates with the main
                    // camera, so hover content can be placed at the slot.
                    var teamTrooperVo = new TeamTrooperVo
                    {
                        ClickedPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, item.transform.position),
                        TrooperView = item.transform.gameObject.GetComponent<TeamTrooperView>(),
                        TrooperVo = item.transform.gameObject.GetComponent<TeamTrooperView>().Vo
                    };
                    Debug.Log(teamTrooperVo.TrooperVo.Trooper.MetaKey);
                    // The model's selection is set before MissionHover is dispatched, so its
                    // listeners already see the new selection.
                    teamModel.Selected = teamTrooperVo.TrooperVo;
                    dispatcher.Dispatch(GamePlayEvent.MissionHover, teamTrooperVo);
                    break;
                }
            }

        }

        private void ChangeSellectedTrooperVo(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            TeamTrooperVo trooperVo = (TeamTrooperVo) payload.data;
            if (trooperVo == null)
            {
                // A null payload selects the first trooper in the model's list instead and leaves
                // SellectedTrooperVo unchanged; the list must not be empty here.
                teamModel.Selected = teamModel.List[0];
                return;
            }
            SellectedTrooperVo = trooperVo;

        }

        private void OnUpdateInventory(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            // i is the child index paired with each assigned trooper, so each weapon update lands
            // on the slot that SetSlot filled for that trooper.
            int i = 0;
            foreach (AssignedTrooperVo item in teamModel.AssignedList)
            {
                var teamTrooperView = transform.GetChild(i).GetComponent<TeamTrooperView>();
                teamTrooperView.SetWeapon(inventoryModel.GetById(item.PlayerTrooper.WeaponInventoryId));
                i++;
            }
        }

        private void OnDisbandTrooper(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {

            // The selected trooper's slot is looked up by key, darkened, and its Vo cleared;
            // clearing Vo dispatches a null change that the slot's mediator ignores. The trooper
            // is then unmapped, unassigned and deselected.
            var trooperView = _map[teamModel.Selected.TrooperKey];
            trooperView.Empty();
            trooperView.Vo = null;
            _map.Remove(teamModel.Selected.TrooperKey);
            teamModel.UnAssign(teamModel.Selected.TrooperKey);
            teamModel.Selected = null;
        }

        private void OnChangeTrooper(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            AssignedTrooperVo data = (AssignedTrooperVo) payload.data;
            var key = data.PlayerTrooper.TrooperKey;


            // If the target slot already shows a trooper, that trooper is unmapped and unassigned
            // first. Example: the slot shows A and B is picked, so A leaves _map and the team, B
            // is assigned, the slot's Vo becomes B, and B is selected.
            if (SellectedTrooperVo.TrooperView.Vo != null)
            {
                _map.Remove(SellectedTrooperVo.TrooperView.Vo.TrooperKey);
                teamModel.UnAssign(SellectedTrooperVo.TrooperView.Vo.TrooperKey);
                teamModel.Selected = null;
            }
            teamModel.Assign(key);

            // Setting the slot's Vo triggers its mediator to load the new weapon, suit and head.
            SetSlot(data, SellectedTrooperVo.TrooperView);
            teamModel.Selected = data.PlayerTrooper;
        }

        private void OnOpenPanel(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            IPanelVo panel = (IPanelVo)payload.data;
            // Opening the level screen empties the team, so every slot starts hidden again.
            if (panel.Name == "LevelScreen")
            {
                ClearTeam();
            }
        }

        private void OnSelectTeam(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            
                ClearTeam();
                List<PlayerTrooperVo> list = teamModel.SortBySkillLevel();
                // The trooper cap comes from the mission level in normal play and from the
                // infinite level otherwise. Example: cap 4 with 3 troopers assigns 3, because the
                // Count check skips i = 3.
                int max = gameModel.GameType == GameType.Normal ? missionModel.CurrentLevel.MaxTrooper : infiniteLevelModel.CurrentLevel.MaxTrooper;
                for (int i = 0; i < max; i++)
                {
                    if (list.Count>i)
                    {
                        teamModel.Assign(list[i].TrooperKey);
                    }
          
                }

                int j = 0;
                // Slots are filled in assigned order, so child j shows the j-th assigned trooper.
                foreach (AssignedTrooperVo item in teamModel.AssignedList)
                {
                    var teamTrooperView = transform.GetChild(j).GetComponent<TeamTrooperView>();
                    SetSlot(item, teamTrooperView);
                    j++;
                }           
            
        }

        /// <summary>
        /// Activates the slot and sets its Vo, which dispatches the dress-up event. The key is
        /// added only once, so a duplicate key keeps the first view.
        /// </summary>
        private void SetSlot(AssignedTrooperVo trooperVo, TeamTrooperView trooperView)
        {
            trooperView.gameObject.SetActive(true);
            trooperView.Vo = trooperVo.PlayerTrooper;
            if (!_map.ContainsKey(trooperVo.PlayerTrooper.TrooperKey))
            {
                _map.Add(trooperVo.PlayerTrooper.TrooperKey, trooperView);
            }
        }

        /// <summary>
        /// Slots are only deactivated and keep their old Vo, which is why OnRandomSellectTrooper
        /// checks activeSelf as well as Vo.
        /// </summary>
        private void ClearTeam()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            _map.Clear();
            teamModel.Disband();
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.GoSelectTeamScreen, OnSelectTeam);
            dispatcher.RemoveListener(ScreenEvent.OpenPanel, OnOpenPanel);
            dispatcher.RemoveListener(TrooperEvent.ChangeTrooper, OnChangeTrooper);
            dispatcher.RemoveListener(TrooperEvent.ChangeTrooperVo, ChangeSellectedTrooperVo);
            dispatcher.RemoveListener(TrooperEvent.DisbandTrooper, OnDisbandTrooper);
            dispatcher.RemoveListener(GamePlayEvent.UpdateInventory, OnUpdateInventory);
            dispatcher.RemoveListener(GamePlayEvent.RandomSellectTrooper, OnRandomSellectTrooper);
        }
    }
}
