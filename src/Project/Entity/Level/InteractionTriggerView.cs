/*
 * Runs a hold-to-interact countdown that a trooper completes by staying inside the sphere trigger
 * for InteractionTime seconds. Entering starts the timer, and each tick turns the bar to the
 * process colour and shows the whole seconds left. Leaving the trigger, or a left mouse click,
 * resets the idle "!" state. When the timer ends, the collider and icon are switched off and
 * InteractionCompleted is dispatched with Id.
 */
using Assets.Scripts.Project.Utils;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Level
{
    [RequireComponent(typeof(Timer))]
    public class InteractionTriggerView :  EventView
    {
        SphereCollider _sphereCollider;

        private Timer _timer;
        public string Id;
        private bool _isInteracting;
        public float InteractionTime;
        public Transform Fill;
        public TextMeshPro TimeText;
        private Transform _icon;

        public Color ColorIdle;
        public Color ColorProcess;

        public SpriteRenderer TimeBarFg;
        public SpriteRenderer TimeBarBg;

        GameObject _target;

        protected override void Start()
        {
            base.Start();

            _timer = gameObject.AddComponent<Timer>();
            _timer.TotalTime = InteractionTime;

            _timer.EndEvent += OnTimerEnd;
            _timer.TickEvent += OnTimerTick;

            _isInteracting = false;
            _sphereCollider = GetComponent<SphereCollider>();

            // This is a global physics setting, so from here on raycasts across the whole scene
            // also hit trigger colliders.
            Physics.queriesHitTriggers = true;

            // The first child is treated as the icon that faces the camera and is hidden on
            // completion.
            _icon = transform.GetChild(0);

            TimeText.text = "!";

            TimeBarFg.color = ColorIdle;
            TimeBarBg.color = ColorIdle;
        }

        private void OnTimerTick()
        {
            if (!_isInteracting) return;

            TimeBarFg.color = ColorProcess;
            TimeBarBg.color = ColorProcess;

            // Both values are truncated before subtracting; for example, TotalTime 5 and
            // TimeElapsed 2.7 show 5 - 2 = 3.
            TimeText.text = ((int)_timer.TotalTime - (int)_timer.TimeElapsed).ToString();
        }

        private void OnTimerEnd()
        {
            _sphereCollider.enabled = false;
            _icon.gameObject.SetActive(false);

            dispatcher.Dispatch(InteractionTriggerEvent.InteractionCompleted, Id);
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            // Troopers are recognised by their instantiated object name, and _target stops a
            // second trooper from restarting a countdown already running.
            if(other.name == "Trooper(Clone)" && _target == null)
            {
                _target = other.gameObject;
                _timer.ResetTime();
                _timer.ResumeTime();
                _isInteracting = true;
            }
        }

        [UsedImplicitly]
        private void OnTriggerStay(Collider other)
        {
            // After a click cancel, a trooper still inside restarts the countdown from zero on the
            // next physics step.
            if (other.name == "Trooper(Clone)" && !_isInteracting)
            {
                _timer.ResetTime();
                _timer.ResumeTime();
                _isInteracting = true;
            }
        }

        [UsedImplicitly]
        private void OnTriggerExit(Collider other)
        {
            if (other.name == "Trooper(Clone)")
            {
                _isInteracting = false;
                _timer.ResetTime();

                TimeBarFg.color = ColorIdle;
                TimeBarBg.color = ColorIdle;
                TimeText.text = "!";
                _target = null;
            }
        }

        [UsedImplicitly]
        private void Update()
        {
            // Until the level camera has started, nothing here runs, including the click cancel.
            if (LevelCamera.main == null) return;

            Fill.Rotate(0, 0, 180 * Time.deltaTime);

            
            if (_icon.gameObject.activeSelf)
            {
                _icon.LookAt(LevelCamera.main.transform);
            }

            if (Input.GetMouseButtonDown(0) && _isInteracting)
            {
                TimeBarFg.color = ColorIdle;
                TimeBarBg.color = ColorIdle;
                TimeText.text = "!";
                _timer.ResetTime();
                _isInteracting = false;
            }
        }

        public void ActiveCollider(bool active = false)
        {
            _sphereCollider.enabled = active;
        }
    }
}
