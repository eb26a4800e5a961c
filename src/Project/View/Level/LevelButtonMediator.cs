/*
 * Connects a normal-mode level button to the mission, game and result models. Setting the view's
 * Id raises Update. If no result exists for that level, Update locks the button; otherwise it
 * shows the stars and number and selects the button when it is the current mission level. The
 * static SelectedButton, shared by all instances, keeps one normal button selected, so selecting
 * another clears it. A first click makes the level current and broadcasts LevelSelected; a second
 * click on the selected button goes to team selection.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using DG.Tweening;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Level
{
    public class LevelButtonMediator : EventMediator
    {
        [Inject] public LevelButtonView view { get; set; }

        [Inject] public IMissionModel missionModel { get; set; }
        [Inject] public IGameModel gameModel { get; set; }
        [Inject] public IResultModel resultModel { get; set; }

        /// <summary>
        /// Shared by every instance and null until a button is selected.
        /// </summary>
        public static LevelButtonView SelectedButton;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(LevelButtonEvent.Update, OnUpdate);
            view.dispatcher.AddListener(LevelButtonEvent.Click, OnClick);
            view.dispatcher.AddListener(LevelButtonEvent.PlayIntro, OnPlayIntro);
            view.dispatcher.AddListener(LevelButtonEvent.EffectSound, OnEffectSound);

            dispatcher.AddListener(GamePlayEvent.LevelSelected, CheckSelected);
        }

        /// <summary>
        /// The payload is ignored; the view's request simply becomes a LoadTutorial broadcast.
        /// </summary>
        void OnPlayIntro(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.LoadTutorial);
        }

        void OnEffectSound(IEvent payload)
        {
            var eventName = (string) payload.data;
            dispatcher.Dispatch(AudioEvent.Play, eventName);
        }

        void OnClick()
        {
            gameModel.GameType = GameType.Normal;

            if (view.Selected)
            {
                // This is an exact float comparison, so the x scale must be exactly 1.3f for the
                // second click to go on.
                if (view.transform.localScale.x == 1.3f)
                {
                    gameModel.GameType = GameType.Normal;

                    dispatcher.Dispatch(GamePlayEvent.GoSelectTeamScreen);
                }
                return;
            }
            // The level becomes current before LevelSelected is broadcast; then the previous
            // button is cleared and this one becomes SelectedButton.
            missionModel.SetCurrentLevelById(view.Id);
            dispatcher.Dispatch(GamePlayEvent.LevelSelected);
            if (SelectedButton != null)
            {
                SelectedButton.Selected = false;
            }
            SelectedButton = view;
            view.Selected = true;
        }

        void CheckSelected()
        {
            // Only a switch away from normal mode clears the button here; within normal mode,
            // clearing goes through SelectedButton.
            if (gameModel.GameType != GameType.Normal)
            {
                view.Selected = false;
                return;
            }

        }

        void OnUpdate()
        {
            var result = resultModel.GetById(view.Id);

            // A level with no stored result counts as not reached: it is locked and unselected,
            // and nothing is broadcast.
            if (result == null)
            {
                view.Selected = false;
                view.Locked = true;
                return;
            }

            view.Locked = false;

            // Result.Star drives the star images, so a value of 2 lights the first two of three.
            view.StarCount = result.Star;
            view.Label.text = view.Id.ToString();

            if (view.Id == missionModel.CurrentLevel.Id)
            {
                if (SelectedButton != null)
                {
                    SelectedButton.Selected = false;
                }

                view.Selected = true;
                SelectedButton = view;
            }
            else
            {
                view.Selected = false;
            }

            // Each unlocked button broadcasts once per update, so refreshing N unlocked buttons
            // raises LevelSelected N times.
            dispatcher.Dispatch(GamePlayEvent.LevelSelected);
        }

        public override void OnRemove()
        {
            // Removes the listeners added in OnRegister.
            dispatcher.RemoveListener(GamePlayEvent.LevelSelected, CheckSelected);

            view.dispatcher.RemoveListener(LevelButtonEvent.PlayIntro, OnPlayIntro);

            view.dispatcher.RemoveListener(LevelButtonEvent.Update, OnUpdate);
            view.dispatcher.RemoveListener(LevelButtonEvent.Click, OnClick);
            view.dispatcher.RemoveListener(LevelButtonEvent.EffectSound, OnEffectSound);
        }
    }
}
