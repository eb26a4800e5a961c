/*
 * Connects an infinite-mode level button to the shared models and the global event bus. Setting
 * the view's Id raises Update, which unlocks the button and selects it when infinite mode is
 * active and its id matches the current infinite level. A first click stores the level as current
 * and broadcasts LevelSelected. On that broadcast each button, through CheckSelected, clears
 * itself unless it is the current infinite level. A second click on the selected button goes on to
 * team selection, and sound requests from the view are forwarded as audio events.
 */
using System;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using DG.Tweening;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Level
{
    public class InfiniteLevelButtonMediator : EventMediator
    {
        [Inject] public InfiniteLevelButtonView view { get; set; }

        [Inject] public IInfiniteLevelModel infiniteLevelModel { get; set; }
        [Inject] public IMissionModel missionModel { get; set; }
        [Inject] public IGameModel gameModel { get; set; }
        [Inject] public IResultModel resultModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(InfineteLevelButtonEvent.Update, OnUpdate);
            view.dispatcher.AddListener(InfineteLevelButtonEvent.Click, OnClick);
            view.dispatcher.AddListener(InfineteLevelButtonEvent.EffectSound, OnEffectSound);

            dispatcher.AddListener(GamePlayEvent.LevelSelected, CheckSelected);
        }

        void OnEffectSound(IEvent payload)
        {
            var eventName = (string) payload.data;
            dispatcher.Dispatch(AudioEvent.Play, eventName);
        }

        void OnClick()
        {
            // Any click switches the game to infinite mode, even one that ends without selecting
            // anything.
            gameModel.GameType = GameType.Infinite;

            if (view.Selected)
            {
                // Goes on only when the x scale is within 0.01 of 1.3; otherwise a click on an
                // already selected button does nothing.
                if (Math.Abs(view.transform.localScale.x - 1.3f) < 0.01f)
                {
                    gameModel.GameType = GameType.Infinite;

                    dispatcher.Dispatch(GamePlayEvent.GoSelectTeamScreen);
                }
                return;
            }

            // The level is stored before the broadcast so that CheckSelected on every button
            // compares against the new id; this button then marks itself selected.
            infiniteLevelModel.SetCurrentLevelById(view.Id);
            dispatcher.Dispatch(GamePlayEvent.LevelSelected);
            view.Selected = true;
        }

        /// <summary>
        /// When any level gets selected, a normal-mode selection or another endless level clears
        /// this button.
        /// </summary>
        void CheckSelected()
        {
            if (gameModel.GameType != GameType.Infinite || infiniteLevelModel.CurrentLevel.Id != view._id)
            {
                view.Selected = false;
            }
        }

        void OnUpdate()
        {
            // Infinite-level buttons are never locked here.
            view.Locked = false;

            if (gameModel.GameType != GameType.Infinite)
            {
                view.Selected = false;
                return;
            }

            if (infiniteLevelModel.CurrentLevel.Id != view._id)
            {
                view.Selected = false;
                return;
            }

            view.Selected = true;
            // Broadcast so that other buttons, normal-mode ones included, drop their selection.
            dispatcher.Dispatch(GamePlayEvent.LevelSelected);
        }

        public override void OnRemove()
        {
            // Removes every listener added in OnRegister, so no handler runs for a removed view.
            dispatcher.RemoveListener(GamePlayEvent.LevelSelected, CheckSelected);

            view.dispatcher.RemoveListener(InfineteLevelButtonEvent.Update, OnUpdate);
            view.dispatcher.RemoveListener(InfineteLevelButtonEvent.Click, OnClick);
            view.dispatcher.RemoveListener(InfineteLevelButtonEvent.EffectSound, OnEffectSound);
        }

    }
}
