/*
 * Counts hostage deaths and fails the level when none are left. Each HostageMediator turns its
 * hostage's own death into a HostageManagerEvent.Dead on the shared dispatcher. This mediator
 * handles that event by lowering the Count on the injected HostageManager. When the count reaches
 * zero it records the fail reason in the game model and announces failure.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Hostage
{
    public class HostageManagerMediator : EventMediator
    {
        [Inject]
        public HostageManager view { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }


        public override void OnRegister()
        {
            dispatcher.AddListener(HostageManagerEvent.Dead, OnDead);
            dispatcher.AddListener(HostageManagerEvent.Rescued, OnRescued );
        }

        private void OnRescued()
        {
        }

        void OnDead()
        {
            // Count is the number of living hostages. With a Count of 3, the third death brings it
            // to 0 and fails the level. The check only fires on the step that lands exactly on
            // zero, so deaths after that push the count below zero without failing again.
            view.Count--;
            if (view.Count == 0)
            {
                // FailType is set before Failed is dispatched, so the fail reason is already
                // stored when Failed goes out.
                gameModel.FailType = FailType.HostageDead;
                dispatcher.Dispatch(GamePlayEvent.Failed);
                dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
            }
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(HostageManagerEvent.Rescued, OnRescued);
            dispatcher.RemoveListener(HostageManagerEvent.Dead, OnDead );
        }
    }
}
