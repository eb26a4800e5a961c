/*
 * Relays the boxing animation's local Hit event to the shared dispatcher as
 * GamePlayEvent.BoxingHit. It subscribes on register and unsubscribes on remove, so code outside
 * the view can react at the moment of impact.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using DG.Tweening;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Utils;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.View.Boxing
{
    public class BoxingAnimationMediator : strange.extensions.mediation.impl.EventMediator
    {
        [Inject]
        public BoxingAnimation view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(BoxingAnimationEvent.Hit, OnHit);
        }

        private void OnHit(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.BoxingHit);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(BoxingAnimationEvent.Hit, OnHit);
        }
    }
}
