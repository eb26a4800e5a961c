/*
 * On the view's death event, plays the "boom" sound, then broadcasts GamePlayEvent.Failed and
 * GamePlayEvent.TutorialFinished, in that order, on the global dispatcher.
 */
namespace Assets.Scripts.Project.Entity.Sikorsky
{
    using Assets.Scripts.Core.Manager.Audio;
    using Assets.Scripts.Project.Events;
    using strange.extensions.mediation.impl;

    public class SikorskyMediator : EventMediator
    {
        [Inject] public Sikorsky view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(SikorskyEvent.Dead, OnDead);
        }

        private void OnDead()
        {
            dispatcher.Dispatch(AudioEvent.Play, "boom");
            dispatcher.Dispatch(GamePlayEvent.Failed);
            dispatcher.Dispatch(GamePlayEvent.TutorialFinished);   
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(SikorskyEvent.Dead, OnDead);
        }
    }
}
