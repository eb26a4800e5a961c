using System;
using UnityEngine;

namespace Assets.Scripts.Project.Utils
{
    /// <summary>
    /// Counts game time while running: TickEvent every frame, EndEvent once TimeElapsed reaches
    /// TotalTime, after which it stops. It starts paused. FinishTime sums all running time and
    /// is not cleared by ResetTime.
    /// </summary>
    public class Timer : MonoBehaviour
    {
        public event Action EndEvent;
        public event Action TickEvent;

        public float TotalTime { get; set; }
        public float TimeElapsed { get; private set; }
        public float FinishTime { get; private set; }

        private bool _running;

        public void ResetTime()
        {
            TimeElapsed = 0f;
        }

        public void ResumeTime()
        {
            _running = true;
        }

        public void PauseTime()
        {
            _running = false;
        }

        private void Update()
        {
            if (!_running) return;

            TimeElapsed += Time.deltaTime;
            FinishTime += Time.deltaTime;
            if (TickEvent != null) TickEvent();

            if (TimeElapsed < TotalTime) return;
            _running = false;
            if (EndEvent != null) EndEvent();
        }
    }
}
