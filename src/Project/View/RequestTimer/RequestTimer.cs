/*
 * Runs a repeating 15-second timer. Start adds a Timer component, and each time it ends the view
 * dispatches End, resets the timer and resumes it, so the cycle repeats until it is paused.
 * RequestTimerMediator pauses and resumes it through PauseTime and ResumeTime.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Utils;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.RequestTimer
{
    public class RequestTimer : EventView
    {
        [HideInInspector] public Timer Timer;

        protected override void Start()
        {
            base.Start();
            // Timer is created only here, so PauseTime and ResumeTime need Start to have run
            // first.
            Timer = gameObject.AddComponent<Timer>();
            Timer.TotalTime = 15f;
            Timer.EndEvent += OnTimerEnd;
            Timer.ResumeTime();
        }

        public void OnTimerEnd()
        {
            dispatcher.Dispatch(RequestTimerEvent.End);
            Timer.ResetTime();
            Timer.ResumeTime();
        }

        public void ResumeTime()
        {
            Timer.ResumeTime();
        }
        
        public void PauseTime()
        {
            Timer.PauseTime();
        }
    }
}
