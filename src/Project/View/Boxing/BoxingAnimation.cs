/*
 * Animation-event target on the boxing character. HitBox forwards a hit to the mediator, and
 * BackToBoxingIdle sets the animator's state parameter to 7 when an Animator is attached.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.View.Boxing
{
    public class BoxingAnimation : strange.extensions.mediation.impl.EventView
    {
        public void HitBox()
        {
            dispatcher.Dispatch(BoxingAnimationEvent.Hit);
        }

        public void BackToBoxingIdle()
        {
            var animator = GetComponent<Animator>();
            if (animator != null)
                animator.SetInteger("state", 7);
        }
    }
}
