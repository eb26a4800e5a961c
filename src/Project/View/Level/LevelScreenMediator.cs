/*
 * Connects the mission map view to the mission, infinite-level, result and game models. On
 * registration it picks the mission to show first and draws it. Previous and Next then page
 * through missions by MetaIndex, with a coming-soon page after the last mission. A global level
 * selection fills the paging label and the objectives. Abort hides the screen and returns to the
 * lobby after a short delay. Every listener added in OnRegister is removed in OnRemove.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Project.View.Level
{
    public class LevelScreenMediator : EventMediator
    {

        [Inject]
        public LevelScreenView view { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }

        [Inject]
        public IResultModel resultModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        private MissionVo _selectedMission;

        public override void OnRegister()
        {
            // Listen to events on View's dispatcher
            view.dispatcher.AddListener(LevelScreenEvent.Abort, OnAbort);
            view.dispatcher.AddListener(LevelScreenEvent.EffectSound, OnEffectSound);
            view.dispatcher.AddListener(LevelScreenEvent.Previous, OnPrevious);
            view.dispatcher.AddListener(LevelScreenEvent.Next, OnNext);


            // Listen to events on global dispatcher
            dispatcher.AddListener(GamePlayEvent.LevelSelected, OnLevelSelected);
            dispatcher.AddListener(GamePlayEvent.GoSelectTeamScreen, OnLobbyCameraOut);

            // If a locked level exists, the map opens on that level's mission and the level
            // becomes the current level. Otherwise the model's current mission is used.
            var firstLockLevel = missionModel.GetFirstlockLevel();

            if (firstLockLevel != null)
            {

                _selectedMission = firstLockLevel.Mission;
                missionModel.CurrentLevel = firstLockLevel;
            }
            else
            {

                _selectedMission = missionModel.Current;
            }

            view.ActiveInfiniteLevelIndexList = new System.Collections.Generic.List<int>();
            // The view checks this list against each shown mission's MetaIndex to decide whether
            // to show the infinite-level marker. It must therefore be set before the first
            // OnUpdateMap.
            view.ActiveInfiniteLevelIndexList = infiniteLevelModel.GetActiveLevelListIds();
            // The view draws the mission as locked when the player's total stars are below the
            // mission's UnlockStarCount.
            view.OnUpdateMap(_selectedMission, missionModel.List.Count, resultModel.GetTotalStarCount(), _selectedMission.UnlockStarCount);
        }

        private void OnPrevious()
        {

            // The view sets blocked for the length of a map transition, so paging requests during
            // that time are dropped.
            if (view.blocked) return;

            // When no mission has the previous index, nothing happens, not even the button sound.
            var prevGroup = missionModel.GetById(_selectedMission.MetaIndex - 1);
            if (prevGroup == null) return;

            // OnNext leaves _selectedMission on the last mission when it shows the coming-soon
            // page. Going back from that page therefore reopens the last mission, whose index
            // equals the mission count. With 5 missions, this loads mission 5 instead of mission
            // 4.
            if (view.ComingSoonText.activeSelf) prevGroup = missionModel.GetById(missionModel.List.Count);

            dispatcher.Dispatch(AudioEvent.Play, "button");

            _selectedMission = prevGroup;
            view.OnUpdateMap(_selectedMission, missionModel.List.Count, resultModel.GetTotalStarCount(), _selectedMission.UnlockStarCount);
        }

        private void OnNext()
        {

            if (view.blocked) return;

            var nextGroup = missionModel.GetById(_selectedMission.MetaIndex + 1);

            // The sound is played before the null check, so pressing Next past the end still plays
            // it.
            dispatcher.Dispatch(AudioEvent.Play, "button");

            if (nextGroup == null) {

                // A second Next while the coming-soon page is already showing does nothing more.
                if (view.ComingSoonText.activeSelf) return;

                view.ComingSoon(missionModel.List.Count);

                return;
            }
            
            _selectedMission = nextGroup;
            view.OnUpdateMap(_selectedMission, missionModel.List.Count, resultModel.GetTotalStarCount(), _selectedMission.UnlockStarCount);
        }

        private void OnLobbyCameraOut(IEvent payload)
        {
            // With a time of 0, every hide tween has zero length, so the whole screen, panels
            // included, is cleared at once.
            view.HideAll(0, false);
        }

        private void OnLevelSelected(IEvent payload)
        {

            // Normal games page and list objectives from the mission model's current level. Any
            // other game type uses the infinite-level model and a single Survival objective with
            // order 1, which FillObjectives then prints.
            if (gameModel.GameType == GameType.Normal)
            {
                view.SetPaging(missionModel.CurrentLevel.Id.ToString());
                view.FillObjectives(missionModel.CurrentLevel.QuestList);
            }
            else
            {

                view.SetPaging(infiniteLevelModel.CurrentLevel.Id.ToString());
                view.FillObjectives(new[] { new QuestVo() { MetaOrder = 1, MetaKey = "Survival" } });
            }
        }

        private void OnEffectSound(IEvent payload)
        {
            var sound = (string)payload.data;
            dispatcher.Dispatch(AudioEvent.Play, sound);
        }

        private void OnAbort(IEvent payload)
        {
            // The screen is hidden at once, and the coroutine waits half a second before opening
            // the lobby panel and then raising GoBackLobbyScreen.
            view.HideAll(0, false);
            StartCoroutine(ToLobby());
        }

        private IEnumerator ToLobby()
        {
            yield return new WaitForSeconds(0.5f);
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo()
            {
                Name = "LobbyScreen"
            });
            dispatcher.Dispatch(GamePlayEvent.GoBackLobbyScreen);
        }

        public override void OnRemove()
        {

            // Mirrors OnRegister listener for listener.
            view.dispatcher.RemoveListener(LevelScreenEvent.Abort, OnAbort);
            view.dispatcher.RemoveListener(LevelScreenEvent.EffectSound, OnEffectSound);
            view.dispatcher.RemoveListener(LevelScreenEvent.Previous, OnPrevious);
            view.dispatcher.RemoveListener(LevelScreenEvent.Next, OnNext);

            dispatcher.RemoveListener(GamePlayEvent.LevelSelected, OnLevelSelected);
            dispatcher.RemoveListener(GamePlayEvent.GoSelectTeamScreen, OnLobbyCameraOut);
        }


    }
}
