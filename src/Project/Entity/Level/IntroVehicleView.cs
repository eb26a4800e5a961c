/*
 * Plays the helicopter's departure once the team gets off. GetOff dispatches both view events and
 * tweens the chopper away, while FixedUpdate keeps it facing LookTo with the smoke beneath it.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using DG.Tweening;

namespace Assets.Scripts.Project.Entity.Level
{
    public class IntroVehicleView : EventView
    {
        public Transform Chopper;
        public Transform LookTo;

        public Transform Smoke;

        public void GetOff()
        {
            dispatcher.Dispatch(IntroVehicleEvent.GetOff);
            ActivateInput();

            // After a 0.5 s delay, the chopper moves 60 units left and 50 up over 5 s, and the X
            // tween destroys the whole object when it finishes.
            Chopper.DOLocalMoveX(-60, 5).SetDelay(0.5f).SetEase(Ease.InQuart).OnComplete(Destroy);
            Chopper.DOLocalMoveY(50, 5).SetDelay(0.5f).SetEase(Ease.InQuart);
            LookTo.DOLocalMoveY(50, 5).SetDelay(0.5f).SetEase(Ease.InQuart); ;
        }

        public void ActivateInput()
        {
            dispatcher.Dispatch(IntroVehicleEvent.ActivateInput);
        }

        private void FixedUpdate()
        {
            Chopper.LookAt(LookTo);
            // The smoke follows the chopper horizontally but keeps its own height.
            Smoke.position = new Vector3(Chopper.position.x, Smoke.position.y, Chopper.position.z);
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Destroys the object at once instead of waiting for the tween.
        /// </summary>
        public void Skip()
        {
            GetOff();
            ActivateInput();
            Destroy();
        }
    }
}
