/*
 * Relays the fire component's PlaySoundEffect event to the shared dispatcher as AudioEvent.Play
 * with the view's ClipName. The listener is added in OnRegister and removed in OnRemove, so it
 * lasts only as long as the mediator is registered.
 */
using Assets.Scripts.Core.Manager.Audio;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Behaviour 
{
    public class FireBehaviourMediator : EventMediator
    {
        [Inject]
        public FireBehaviour view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(FireBehaviourEvent.PlaySoundEffect, OnPlaySoundEffect);
        }

        private void OnPlaySoundEffect()
        {
            dispatcher.Dispatch(AudioEvent.Play, view.ClipName);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(FireBehaviourEvent.PlaySoundEffect, OnPlaySoundEffect);
        }
    }
}
