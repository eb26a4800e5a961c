/*
 * Mediates between the jump-kit HUD view and the game's event bus. On registration it wires view
 * events (pause, skip, map, grenade, joystick fire) to global GamePlayEvent/TrooperEvent
 * dispatches, and listens for gameplay events that change grenade, missile, medal and bullet
 * counts on the game model, score, cinematic state, quest messages and the team roster. Each score
 * event recomputes the total from the counters held in the game model and the infinite-score
 * config loaded in OnRegister, so no running total is kept here. OnRemove must mirror every
 * AddListener in OnRegister so no handler outlives the mediator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.Combo;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.View.Hud;
using Assets.Scripts.Service.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.HudJK
{
    public class HudScreenJKMediator : EventMediator
    {
        [Inject] public HudScreenJKView view { get; set; }
        [Inject] public IGameModel gameModel { get; set; }
        [Inject] public IConfigModel configModel { get; set; }
        [Inject] public ITeamModel teamModel { get; set; }
        [Inject] public IConfigModel ConfigModelModel { get; set; }

        [Inject] public ILocalizationService localizationService { get; set; }

        private string _color;
        /// <summary>
        /// Point values per kill, combo, civilian and truck death; loaded once in OnRegister and
        /// read by every score update, so OnScoreUpdate depends on OnRegister having run first.
        /// </summary>
        private InfiniteScoreVo _infiniteScoreVo;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(HudScreenJKEvent.Pause, OnPause);
            view.dispatcher.AddListener(HudScreenJKEvent.TimeOut, OnTimeOut);
            view.dispatcher.AddListener(HudScreenJKEvent.Map, OnMap);
            view.dispatcher.AddListener(HudScreenJKEvent.Skip, OnSkip);
            view.dispatcher.AddListener(HudScreenJKEvent.ThrowGranadeEnd, OnThrowGranadeEnd);
            view.dispatcher.AddListener(HudScreenJKEvent.ThrowGranadeStart, OnThrowGranadeStart);
            view.dispatcher.AddListener(HudScreenJKEvent.JoystickFireStart, OnJoystickFireStart);

            dispatcher.AddListener(TrooperEvent.ThrowGrenade, OnThrowGranade);
            dispatcher.AddListener(GamePlayEvent.AirStrike, OnThrowMissile);
            dispatcher.AddListener(GamePlayEvent.ItemCollected, OnItemCollected);
            dispatcher.AddListener(GamePlayEvent.MissileBought, OnMissileBought);
            dispatcher.AddListener(GamePlayEvent.StopTimer, OnStopTimer);
            dispatcher.AddListener(GamePlayEvent.ShowQuestMessage, OnShowQuestMessage);
            dispatcher.AddListener(TrooperEvent.TeamCreated, Load);
            dispatcher.AddListener(GamePlayEvent.ShowIntroHand, OnShowIntroHand);
            dispatcher.AddListener(GamePlayEvent.EnebleCinematic, OnEnebleCinematic);
            dispatcher.AddListener(GamePlayEvent.DisableCinematic, OnDisableCinematic);
            dispatcher.AddListener(TrooperEvent.EnemyDied, OnCombo);
            dispatcher.AddListener(GamePlayEvent.ComboAddEnd, OnScoreUpdate);
            dispatcher.AddListener(GamePlayEvent.PreCivilDead, OnScoreUpdate);
            dispatcher.AddListener(GamePlayEvent.DestroyedObject, OnScoreUpdate);
            _infiniteScoreVo = configModel.GetInfiniteScoreData();
            OnUpdateSlots();
            
            // First entry into the level starts in cinematic mode: bars shown, skip button
            // enabled, arrow off. Later registrations either load troopers now or wait for
            // TeamCreated to call Load.
            if (!gameModel.LevelRunning)
            {
                view.CinamaticTop.gameObject.SetActive(true);
                view.CinamaticBot.gameObject.SetActive(true);
                // HideElements(0) starts a zero-length shrink, but ShowElements calls DOKill on
                // each element right after, so that tween never completes and the elements scale
                // back up instead of being deactivated.
                view.HideElements(0);
                view.ShowElements();
                gameModel.LevelRunning = true;
                // Must follow ShowElements, which deactivates the skip button.
                view.SkipButton.gameObject.SetActive(true);
                dispatcher.Dispatch(GamePlayEvent.ActiveArrow, false);
            }
            else
            {
                // If the camera is not ready yet, the TeamCreated listener registered above
                // triggers Load later.
                if (gameModel.LevelCameraReady)
                {
                    Load();
                }
               
            }
        }

        private void OnJoystickFireStart()
        {
            dispatcher.Dispatch(TrooperEvent.JoystickFireStart);
        }

        /// <summary>
        /// Recomputes the score before bumping the visible combo counter; the score itself comes
        /// from the model, not from this counter.
        /// </summary>
        private void OnCombo()
        {
            OnScoreUpdate();
            view.ComboUi.NumberLabel++;
        }

        /// <summary>
        /// Rebuilds the whole score from model counters on each call. Example: 3 kills at KillPoint
        /// 100, no civilian or truck deaths and no combos gives 300.
        /// </summary>
        private void OnScoreUpdate()
        {
            var finalScore = 0;
            var comboScore = 0;
            var comboList = gameModel.ComboList;
            foreach (var combo in comboList)
            {
                var key = combo.MetaKey;
                var val = CalculateComboScore(key, combo.Count * _infiniteScoreVo.ComboPoint);
                comboScore += val;
            }

            var killScore = gameModel.DeadEnemyCount * _infiniteScoreVo.KillPoint;
            var deathCivilScore = gameModel.DeadCivilCount * _infiniteScoreVo.DeathCivilPoint;
            var deathTruckScore = gameModel.DeadTruckCount * _infiniteScoreVo.DeathTruckPoint;
            finalScore = killScore + deathCivilScore + deathTruckScore + comboScore;
            view.UpdateScore(finalScore);
        }

        /// <summary>
        /// Returns count times the sum of every level from 2 to key. Example: key 3, count 20 gives
        /// 3*20 + 2*20 = 100; key 4 gives (4+3+2)*count; any key below 2 gives 0. The count passed
        /// in is already combo.Count * ComboPoint.
        /// </summary>
        private int CalculateComboScore(int key, int count)
        {
            if (key == 2)
                return count * key;
            else if (key < 2)
                return 0;
            return key * count + CalculateComboScore(key - 1, count);
        }

        private void OnMissileBought(IEvent payload)
        {
            // The payload must carry a boxed int or the cast throws.
            int mCount = (int) payload.data;
            gameModel.MissileCount = (int)gameModel.MissileCount + mCount;
            OnUpdateSlots();
        }

        /// <summary>
        /// view.OnSkipClick dispatches the view Skip event, which OnSkip turns into
        /// GamePlayEvent.Skip; it also hides the skip button and starts the bar exit, which is then
        /// started again below before input is re-enabled.
        /// </summary>
        private void OnDisableCinematic()
        {
            view.OnSkipClick();
            view.ShowElements();
            view.QuitCinematicAnim();
            dispatcher.Dispatch(GamePlayEvent.ActivateInput);
        }

        private void OnEnebleCinematic()
        {
            view.HideElements(0);
            // The skip button is offered only while the level has not started running yet.
            if (gameModel.LevelRunning)
            {
                view.SkipButton.gameObject.SetActive(false);
            }
            else
            {
                view.SkipButton.gameObject.SetActive(true);
            }

            view.EnterCinematicAnim();
            dispatcher.Dispatch(GamePlayEvent.DeactivateInput);
        }

        private void OnShowQuestMessage(IEvent payload)
        {
            QuestMessage questMessage = (QuestMessage) payload.data;
            AddQuestMessage(questMessage);
        }

        private void OnShowIntroHand()
        {
            view.HandAnim();
        }

        private void OnSkip()
        {
            dispatcher.Dispatch(GamePlayEvent.Skip);
        }

        private void OnMap()
        {
            dispatcher.Dispatch(GamePlayEvent.Map);
        }

        private void OnThrowGranadeStart()
        {
            dispatcher.Dispatch(GamePlayEvent.ThrowGranadeStart);
        }

        private void OnThrowGranadeEnd()
        {
            dispatcher.Dispatch(GamePlayEvent.ThrowGranadeEnd);
        }

        private void Load()
        {
            view.QuitCinematicAnim();
            // Trooper slots are filled after a delay, while the joystick is activated immediately.
            StartCoroutine(LoadTroopers());
            view.ActiveJoystick();
        }

        /// <summary>
        /// Waits half a second of real time, unaffected by Time.timeScale, then activates one HUD
        /// character per assigned trooper. Child i of CharsParent is paired with AssignedList[i],
        /// so CharsParent needs at least as many children as assigned troopers or GetChild throws.
        /// </summary>
        IEnumerator LoadTroopers()
        {
            yield return new WaitForSecondsRealtime(0.5f);

            for (int i = 0; i < teamModel.AssignedList.Count; i++)
            {
                Transform troopChar = view.CharsParent.GetChild(i);
                troopChar.gameObject.SetActive(true);
                troopChar.GetComponent<HudCharMediator>()
                    .SetHudCharVo(teamModel.AssignedList[i].PlayerTrooper.TrooperKey);
            }

            view.ShowElements();
            // Disabling and re-enabling the layout group makes it lay out the newly activated
            // children again.
            view.CharsParent.GetComponent<VerticalLayoutGroup>().enabled = false;
            view.CharsParent.GetComponent<VerticalLayoutGroup>().enabled = true;
        }

        private void OnStopTimer()
        {
            view.TimerActive = false;
        }

        private void OnTimeOut()
        {
            dispatcher.Dispatch(GamePlayEvent.TimeOut);
        }

        private void AddQuestMessage(QuestMessage questMessage)
        {
            RectTransform rectTransform = view.QuestListItem.gameObject.transform as RectTransform;
            view.QuestListItem.gameObject.SetActive(true);
            // If the localization service has text for the message key, the payload's Message is
            // replaced with it in place; otherwise the key itself is shown.
            if (localizationService.GetText(questMessage.Message) != null)
            {
                questMessage.Message = localizationService.GetText(questMessage.Message);
            }

            view.QuestListItem.SetMessage(questMessage, view.QuestListItem.gameObject);
            // Scale and z position are reset only when the item sits on a RectTransform.
            if (rectTransform == null) return;
            rectTransform.localScale = Vector3.one;
            rectTransform.localPosition = new Vector3(rectTransform.localPosition.x,
                rectTransform.localPosition.y, 0);
        }

        IEnumerator ShowArrow(bool isComplate)
        {
            yield return new WaitForSecondsRealtime(2);
            dispatcher.Dispatch(GamePlayEvent.ActiveArrow, !isComplate);
        }

        private void OnThrowGranade(IEvent payload)
        {
            // Decrements the local count, refreshes the slot display and then notifies the server
            // of the throw.
            gameModel.GrenadeCount--;
            OnUpdateSlots();
            dispatcher.Dispatch(ServerEvent.ThrowGrenade);
        }

        private void OnThrowMissile(IEvent payload)
        {
            gameModel.MissileCount--;
            OnUpdateSlots();
        }

        /// <summary>
        /// Refreshes only the grenade slot text, then asks the UI dragger to update itself.
        /// </summary>
        private void OnUpdateSlots()
        {
            view.UpdateBombSlot((int)gameModel.GrenadeCount);
            dispatcher.Dispatch(GamePlayEvent.UpdateUiDragger);
        }

        private void OnItemCollected(IEvent payload)
        {
            CollectData _collectData = (CollectData) payload.data;
            // Only grenade pickups refresh the HUD; medals and bullets only bump model counters,
            // and Usb or any other type changes nothing.
            switch (_collectData.Type)
            {
                case CollectibleType.Grenade:
                    gameModel.GrenadeCount++;
                    OnUpdateSlots();
                    break;
                case CollectibleType.Medal:
                    gameModel.MedalCount++;
                    break;
                case CollectibleType.Bullet:
                    gameModel.BulletCount++;
                    break;
                case CollectibleType.Usb:
                    break;
            }
        }

        private void OnPause(IEvent payload)
        {
            // Pause requests are dropped while an ad is showing or the game is already paused, so
            // repeated triggers dispatch at most one Pause.
            if (gameModel.AdActive) return;
            if (gameModel.IsPaused) return;
            dispatcher.Dispatch(GamePlayEvent.Pause);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(HudScreenJKEvent.Pause, OnPause);
            view.dispatcher.RemoveListener(HudScreenJKEvent.TimeOut, OnTimeOut);
            view.dispatcher.RemoveListener(HudScreenJKEvent.Map, OnMap);
            view.dispatcher.RemoveListener(HudScreenJKEvent.Skip, OnSkip);
            view.dispatcher.RemoveListener(HudScreenJKEvent.ThrowGranadeEnd, OnThrowGranadeEnd);
            view.dispatcher.RemoveListener(HudScreenJKEvent.ThrowGranadeStart, OnThrowGranadeStart);
            view.dispatcher.RemoveListener(HudScreenJKEvent.JoystickFireStart, OnJoystickFireStart);
            dispatcher.RemoveListener(TrooperEvent.ThrowGrenade, OnThrowGranade);
            dispatcher.RemoveListener(GamePlayEvent.AirStrike, OnThrowMissile);
            dispatcher.RemoveListener(GamePlayEvent.ItemCollected, OnItemCollected);
            dispatcher.RemoveListener(GamePlayEvent.MissileBought, OnMissileBought);
            dispatcher.RemoveListener(GamePlayEvent.StopTimer, OnStopTimer);
            dispatcher.RemoveListener(GamePlayEvent.ShowQuestMessage, OnShowQuestMessage);
            dispatcher.RemoveListener(TrooperEvent.TeamCreated, Load);
            dispatcher.RemoveListener(GamePlayEvent.ShowIntroHand, OnShowIntroHand);
            dispatcher.RemoveListener(GamePlayEvent.EnebleCinematic, OnEnebleCinematic);
            dispatcher.RemoveListener(GamePlayEvent.DisableCinematic, OnDisableCinematic);
            dispatcher.RemoveListener(TrooperEvent.EnemyDied, OnCombo);
            dispatcher.RemoveListener(GamePlayEvent.ComboAddEnd, OnScoreUpdate);
            dispatcher.RemoveListener(GamePlayEvent.PreCivilDead, OnScoreUpdate);
            dispatcher.RemoveListener(GamePlayEvent.DestroyedObject, OnScoreUpdate);
        }
    }
}
