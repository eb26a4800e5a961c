/*
 * Moves any entering object that has a DamageTaker to the destination gate's position and
 * rotation. For an object tagged Trooper it also hides the destination gate, restarts a cooldown
 * timer and raises Teleported for the mediator. When the timer ends, the gate is shown again and
 * the timer is paused.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    using Assets.Scripts.Project.Behaviour;
    using Assets.Scripts.Project.Events;
    using Assets.Scripts.Project.Utils;
    using JetBrains.Annotations;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    [RequireComponent(typeof(Timer))]
    public class Teleporter : EventView
    {
        public float Cooldown = 5f;
        [HideInInspector] public Timer SliderTimer;

        public Transform DestinationGate;

        protected override void Start()
        {
            base.Start();
            SliderTimer = GetComponent<Timer>();
            // The cooldown length is copied into the timer once, at Start.
            SliderTimer.TotalTime = Cooldown;
            SliderTimer.EndEvent += OnTimerEnd;
        }

        private void OnTimerEnd()
        {
            SliderTimer.PauseTime();
            DestinationGate.gameObject.SetActive(true);
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            if (DestinationGate == null)
            {
                Debug.LogWarning("Teleporter Gate is missing!");
                return;
            }

            if (other.GetComponent<DamageTaker>() == null)
            {
                return;
            }

            // Only Troopers hide the gate and restart the cooldown, but every object with a
            // DamageTaker is moved.
            if (other.CompareTag("Trooper"))
            {
                DestinationGate.gameObject.SetActive(false);
                SliderTimer.ResetTime();
                SliderTimer.ResumeTime();
                dispatcher.Dispatch(TeleporterEvent.Teleported);
            }

            other.transform.rotation = DestinationGate.rotation;
            // The NavMeshAgent is turned off around the position change so it does not override
            // the new location; an object without an agent throws here.
            other.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            other.transform.position = DestinationGate.position;
            other.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
        }
    }
}
