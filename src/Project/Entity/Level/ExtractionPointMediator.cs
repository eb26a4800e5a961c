/*
 * Connects the extraction point to global gameplay events. ShowExtractionPoint reveals the view
 * and points the arrow at its model. ReachedToExtractionPoint finishes the level: it sends a
 * one-step camera dialog focused on this object, then the tutorial-finished, stop-timer and
 * level-completed events.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class ExtractionPointMediator : EventMediator
    {
        [Inject]
        public ExtractionPoint view { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }
        
        [Inject]
        public ITeamModel teamModel { get; set; }
        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.ReachedToExtractionPoint, OnReached);
            dispatcher.AddListener(GamePlayEvent.ShowExtractionPoint, OnShowExtractionPoint);
        }

        public void OnShowExtractionPoint(IEvent payload)
        {
            view.Show();
            // The arrow points at the model's transform, which Show has just made visible.
            dispatcher.Dispatch(GamePlayEvent.ArrowLookTransform, view.Model.transform);
        }

        void OnReached( IEvent payload)
        {
            // FocusCamera.Dialog treats a FocusDuration below zero as a static shot. It holds for
            // 3 seconds and then stops without moving the camera back. An empty DialogKey means
            // FocusCamera shows no bubble. The camera therefore stays on the extraction point when
            // the level ends.
            QuestDialog qd = new QuestDialog()
            {
                FocusTarget = gameObject.transform,
                FocusDuration = -1,
                CutTransition = false,
                DialogKey = string.Empty
            };
            
            var dialogs = new QuestDialog[] {qd};
            dispatcher.Dispatch(GamePlayEvent.Dialog, dialogs);
            dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
            dispatcher.Dispatch(GamePlayEvent.StopTimer);
            dispatcher.Dispatch(GamePlayEvent.LevelCompleted);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.ReachedToExtractionPoint, OnReached);
            view.dispatcher.RemoveListener(ExtractionPointEvent.Reached, OnReached);
            dispatcher.RemoveListener(GamePlayEvent.ShowExtractionPoint, OnShowExtractionPoint);
        }
    }
}
