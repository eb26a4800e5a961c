/*
 * Runs the in-level HUD screen. It relays the view's button events (pause, skip, map, timeout) to
 * the global dispatcher and updates the view from global gameplay events: grenade and missile use,
 * item pickups, the mission timer, quest messages, and the start and end of cinematics. Grenade
 * and missile counts live in gameModel, and every change goes through OnUpdateSlots so the view
 * slots and the dragger UI stay in step. When the team is created, Load fills one slot per
 * assigned trooper through that slot's HudCharMediator. The level with Id 1000 is handled apart:
 * its pause button is hidden, pausing is ignored and throws send no server events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Service.Localization;
using UnityEngine;
using UnityEngine.UI;
using ObscuredString = CodeStage.AntiCheat.ObscuredTypes.ObscuredString;
using ObscuredFloat = CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat;
using ObscuredInt = CodeStage.AntiCheat.ObscuredTypes.ObscuredInt;
using ObscuredBool = CodeStage.AntiCheat.ObscuredTypes.ObscuredBool;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.Hud
{
    public class HudScreenMediator : EventMediator
    {
        private string _color;

        [Inject]
        public HudScreenView view { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IResultModel resultModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(HudScreenEvent.Pause, OnPause);
            view.dispatcher.AddListener(HudScreenEvent.TimeOut, OnTimeOut);
            view.dispatcher.AddListener(HudScreenEvent.Map, OnMap);
            view.dispatcher.AddListener(HudScreenEvent.Skip, OnSkip);
            dispatcher.AddListener(TrooperEvent.ThrowGrenade, OnThrowGranade);
            dispatcher.AddListener(GamePlayEvent.AirStrike, OnThrowMissile);
            dispatcher.AddListener(GamePlayEvent.ItemCollected, OnItemCollected);
            dispatcher.AddListener(GamePlayEvent.MissileBought, OnMissileBought);

            dispatcher.AddListener(GamePlayEvent.StopTimer, OnStopTimer);
            dispatcher.AddListener(GamePlayEvent.StartTimer, OnStartTimer);
            dispatcher.AddListener(GamePlayEvent.ShowQuestMessage, OnShowQuestMessage);
            // TeamCreated is also dispatched after a rewarded revive, so the slots are reloaded
            // then as well.
            dispatcher.AddListener(TrooperEvent.TeamCreated, Load);
            dispatcher.AddListener(GamePlayEvent.ShowIntroHand, OnShowIntroHand);
            dispatcher.AddListener(GamePlayEvent.EnebleCinematic, OnEnebleCinematic);
            dispatcher.AddListener(GamePlayEvent.DisableCinematic, OnDisableCinematic);
            
            // ItemCollected has a second listener here. The medal counter comes from
            // MedalIndexList, not from the MedalCount that OnItemCollected increments.
            dispatcher.AddListener(GamePlayEvent.ItemCollected, UpdateMedelCount);
            dispatcher.AddListener(GamePlayEvent.CaptainUpdated,OnUpdateTrooperSkill);

            OnUpdateSlots();
            view.CurrentMedalCount = gameModel.MedalIndexList.Count;
            // The first registration in a level starts in cinematic mode: bars shown, elements
            // hidden, skip available and the arrow off. LevelRunning is set so that later
            // registrations take the other branch.
            if (!gameModel.LevelRunning)
            {
                view.CinamaticTop.gameObject.SetActive(true);
                view.CinamaticBot.gameObject.SetActive(true);
                view.HideElements(0);
                view.ShowElements();
                gameModel.LevelRunning = true;
                view.SkipButton.gameObject.SetActive(true);
                dispatcher.Dispatch(GamePlayEvent.ActiveArrow, false);
                if (missionModel.CurrentLevel.Id == 1000)
                {
                    view.PauseButton.gameObject.SetActive(false);
                }
            }
            else
            {
                if (missionModel.CurrentLevel.Id == 1000)
                {
                    view.PauseButton.gameObject.SetActive(false);
                }
                // On a later registration the slots are filled at once if the camera is ready;
                // otherwise Load waits for TeamCreated.
                if (gameModel.LevelCameraReady)
                {
                    Load();
                }
            }
        }

        void OnUpdateTrooperSkill(IEvent payload)
        {
            // The payload must be the captain's GameObject with a Trooper component, whose skill
            // type is then shown in the HUD.
            var trooperObj = (GameObject)payload.data;
            var skillType=trooperObj.GetComponent<Entity.Trooper.Trooper>().GetSkillType();
            view.UpdataSkillType(skillType);
        }
        void UpdateMedelCount()
        {
            view.CurrentMedalCount = gameModel.MedalIndexList.Count;
        }

        void OnMissileBought(IEvent payload)
        {
            // The payload is the number of missiles bought, and it is added to the stored count.
            int _ammount = (int)payload.data;
            gameModel.MissileCount += _ammount;
            OnUpdateSlots();
        }
        void OnDisableCinematic()
        {
            view.OnSkipClick();
            view.ShowElements();
            view.QuitCinematicAnim();
            dispatcher.Dispatch(GamePlayEvent.ActivateInput);
        }

        void OnEnebleCinematic()
        {
            view.HideElements(0);
            // Skip is offered only while the level is not yet running, so a cinematic during play
            // cannot be skipped.
            if (gameModel.LevelRunning)
            {
                view.SkipButton.gameObject.SetActive(false);
            }
            else
            {
                view.SkipButton.gameObject.SetActive(true);
            }
            view.EnterCinematicAnim();
            // Input stays off until OnDisableCinematic dispatches ActivateInput.
            dispatcher.Dispatch(GamePlayEvent.DeactivateInput);
        }

        void OnShowQuestMessage(IEvent payload)
        {
            QuestMessage questMessage = (QuestMessage)payload.data;
            AddQuestMessage(questMessage);
        }

        void OnShowIntroHand()
        {
            view.HandAnim();
        }

        void OnSkip()
        {
            dispatcher.Dispatch(GamePlayEvent.Skip);
        }

        void OnMap()
        {
            dispatcher.Dispatch(GamePlayEvent.Map);
        }

        void Load()
        {
            // Leaves cinematic mode before the slots are filled.
            view.QuitCinematicAnim();
            StartCoroutine(LoadTroopers());
        }

        IEnumerator LoadTroopers()
        {
            // Real time is used so the delay still passes while timescale is 0, as it is during a
            // revive ad.
            yield return new WaitForSecondsRealtime(.5f);
            // Slot i is the i-th child of CharsParent. There must be at least as many children as
            // assigned troopers, each with a HudCharMediator. Children past that count are left as
            // they are.
            for (int i = 0; i < teamModel.AssignedList.Count; i++)
            {
                Transform child = view.CharsParent.GetChild(i);
                child.gameObject.SetActive(true);
                child.GetComponent<HudCharMediator>().SetHudCharVo(teamModel.AssignedList[i].PlayerTrooper.TrooperKey);
            }
            view.ShowElements();
            if (missionModel.CurrentLevel.Id == 1000)
            {
                view.PauseButton.gameObject.SetActive(false);
            }
            // Turning the layout group off and on marks it for a rebuild, so the newly activated
            // slots get laid out.
            view.CharsParent.GetComponent<VerticalLayoutGroup>().enabled = false;
            view.CharsParent.GetComponent<VerticalLayoutGroup>().enabled = true;
        }

        void OnStartTimer(IEvent payload)
        {
            // The clock sits in a parent container that is made visible here. The payload is the
            // countdown in seconds, as a float.
            view.Clock.transform.parent.gameObject.SetActive(true);
            view.Second = (float)payload.data;
            view.TimerActive = true;
        }

        void OnStopTimer()
        {
            view.TimerActive = false;
        }

        void OnTimeOut()
        {
            // FailType is set before the dispatch so TimeOut listeners can read why the level
            // failed.
            gameModel.FailType = FailType.TimeOut;
            dispatcher.Dispatch(GamePlayEvent.TimeOut);
        }

        private void AddQuestMessage(QuestMessage questMessage)
        {
            RectTransform tempRectTransform = view.QuestListItem.gameObject.transform as RectTransform;
            view.QuestListItem.gameObject.SetActive(true);
            // If the text has no translation, the raw message is kept. Otherwise the QuestMessage
            // object itself is overwritten with the localized text.
            if (localizationService.GetText(questMessage.Message) != null)
                questMessage.Message = localizationService.GetText(questMessage.Message);
            // A single list item is reused, so each new quest message replaces the one shown
            // before.
            view.QuestListItem.SetMessage(questMessage, view.QuestListItem.gameObject);
            if (tempRectTransform == null)
                return;
            tempRectTransform.localScale = Vector3.one;
            tempRectTransform.localPosition = new Vector3(tempRectTransform.localPosition.x, tempRectTransform.localPosition.y, 0);
        }

        IEnumerator ShowArrow(bool isComplate)
        {
            yield return new WaitForSecondsRealtime(2f);
            dispatcher.Dispatch(GamePlayEvent.ActiveArrow, !isComplate);
        }

        void OnThrowGranade(IEvent payload)
        {
            // One grenade is spent per ThrowGrenade event. Outside the level with Id 1000 the
            // server is notified, and then the slots are redrawn.
            gameModel.GrenadeCount -= 1;
            if (missionModel.CurrentLevel.Id != 1000)
            {
                dispatcher.Dispatch(ServerEvent.ThrowGrenade);
            }
            OnUpdateSlots();
        }

        void OnThrowMissile(IEvent payload)
        {
            // Air strikes spend missiles the same way throws spend grenades.
            gameModel.MissileCount -= 1;
            if (missionModel.CurrentLevel.Id != 1000)
            {
                dispatcher.Dispatch(ServerEvent.ThrowMissile);
            }
            OnUpdateSlots();
        }

        void OnUpdateSlots()
        {
            // The counts are cast to int for the view, and UpdateUiDragger is dispatched after
            // every count change.
            view.UpdateBombSlot((int)gameModel.GrenadeCount);
            view.UpdateMissileSlot((int)gameModel.MissileCount);
            dispatcher.Dispatch(GamePlayEvent.UpdateUiDragger);
        }

        void OnItemCollected(IEvent payload)
        {
            CollectData collectData = (CollectData)payload.data;
            // Only grenades change a HUD slot. Medals and bullets just raise their counters, and
            // USB pickups and any other type change nothing here.
            switch (collectData.Type)
            {
                case CollectibleType.Grenade:
                    gameModel.GrenadeCount += 1;
                    OnUpdateSlots();
                    break;
                case CollectibleType.Medal:
                    gameModel.MedalCount += 1;
                    break;
                case CollectibleType.Bullet:
                    gameModel.BulletCount+=1;
                    break;
                case CollectibleType.Usb:
                    break;
            }
        }

        void OnPause(IEvent paylod)
        {
            // Pause is refused while an ad is active (including the three seconds after a rewarded
            // revive), on the level with Id 1000, and when the game is already paused.
            if (gameModel.AdActive)
            {
                return;
            }
            if (missionModel.CurrentLevel.Id == 1000)
            {
                return;
            }
            if (gameModel.IsPaused)
            {
                return;
            }
            dispatcher.Dispatch(GamePlayEvent.Pause);
        }

        public override void OnRemove()
        {
            // Mirrors OnRegister, including both ItemCollected listeners.
            view.dispatcher.RemoveListener(HudScreenEvent.Pause, OnPause);
            view.dispatcher.RemoveListener(HudScreenEvent.TimeOut, OnTimeOut);
            view.dispatcher.RemoveListener(HudScreenEvent.Map, OnMap);
            view.dispatcher.RemoveListener(HudScreenEvent.Skip, OnSkip);
            dispatcher.RemoveListener(TrooperEvent.ThrowGrenade, OnThrowGranade);
            dispatcher.RemoveListener(GamePlayEvent.AirStrike, OnThrowMissile);
            dispatcher.RemoveListener(GamePlayEvent.ItemCollected, OnItemCollected);
            dispatcher.RemoveListener(GamePlayEvent.MissileBought, OnMissileBought);
            dispatcher.RemoveListener(GamePlayEvent.StopTimer, OnStopTimer);
            dispatcher.RemoveListener(GamePlayEvent.StartTimer, OnStartTimer);
            dispatcher.RemoveListener(GamePlayEvent.ShowQuestMessage, OnShowQuestMessage);
            dispatcher.RemoveListener(TrooperEvent.TeamCreated, Load);
            dispatcher.RemoveListener(GamePlayEvent.ShowIntroHand, OnShowIntroHand);
            dispatcher.RemoveListener(GamePlayEvent.EnebleCinematic, OnEnebleCinematic);
            dispatcher.RemoveListener(GamePlayEvent.DisableCinematic, OnDisableCinematic);
            dispatcher.RemoveListener(GamePlayEvent.ItemCollected, UpdateMedelCount);
            dispatcher.RemoveListener(GamePlayEvent.CaptainUpdated, OnUpdateTrooperSkill);
        }

    }
}
