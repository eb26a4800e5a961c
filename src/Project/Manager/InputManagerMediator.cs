/*
 * Connects the input view to the game's event bus. Fire and move input are passed on as trooper
 * events only while view.Active is true; lay-down and show-health are passed on without that
 * check. Global events switch Active and the camera. Pause and input deactivation clear both.
 * Resume, input activation and team creation set Active and assign the level camera. Failure and
 * level completion clear only Active. A hack toggle changes speed and invulnerability for the
 * hostage and the assigned troopers. OnRemove removes every listener added in OnRegister.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Manager
{
    public class InputManagerMediator : strange.extensions.mediation.impl.EventMediator
    {
        /// <summary>
        /// Flipped on each Hack event; it starts false, so the first toggle turns the boosted mode
        /// on.
        /// </summary>
        private bool _isHack;

        [Inject]
        public IInputManager view
        {
            get;
            set;
        }

        [Inject]
        public IGameModel gameModel
        {
            get;
            set;
        }

        [Inject]
        public ITeamModel teaModel
        {
            get;
            set;
        }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(InputManagerEvent.Fire, OnFire);
            view.dispatcher.AddListener(InputManagerEvent.Move, OnMove);
            view.dispatcher.AddListener(InputManagerEvent.Grenade, OnGrenade);
            view.dispatcher.AddListener(InputManagerEvent.ShowHealts, OnShowHealts);
            view.dispatcher.AddListener(InputManagerEvent.Hack, OnHack);
            view.dispatcher.AddListener(InputManagerEvent.LayDown, OnLayDown);

            // Camera-ready only assigns the camera when input is already active; otherwise the
            // camera arrives later through OnResume.
            dispatcher.AddListener(SystemEvent.LevelCameraReady, OnCameraReady);
            dispatcher.AddListener(GamePlayEvent.Pause, OnPause);
            dispatcher.AddListener(GamePlayEvent.Resume, OnResume);
            dispatcher.AddListener(GamePlayEvent.DeactivateInput, OnPause);
            dispatcher.AddListener(GamePlayEvent.ActivateInput, OnResume);
            // Team creation reuses OnResume, so input becomes active with the level camera once
            // the team exists.
            dispatcher.AddListener(TrooperEvent.TeamCreated, OnResume);

            // Failure and completion leave the camera assigned, unlike OnPause, but every input
            // handler below checks Active first.
            dispatcher.AddListener(GamePlayEvent.Failed, OnDeactivate);
            dispatcher.AddListener(GamePlayEvent.LevelCompleted, OnDeactivate);

            dispatcher.AddListener(TrooperEvent.Update, OnShowTrooperCircle);
        }

        private void OnLayDown()
        {
            dispatcher.Dispatch(TrooperEvent.LayDown);
        }

        private void OnHack()
        {
            _isHack = !_isHack;

            // The hostage is found by object name; if none exists, only the troopers are affected.
            GameObject hostage = GameObject.Find("Hostage");

            if (hostage != null)
            {
                NavMeshAgent hostageNavMeshAgent = hostage.GetComponent<NavMeshAgent>();

                hostage.GetComponent<DamageTaker>().GodMod = true;
                // Hostage speed follows the toggle: 30 when on, 8 when off.
                hostageNavMeshAgent.speed = _isHack ? 30 : 8;
            }

            if (_isHack)
            {
                // Turning the mode on gives every assigned trooper speed 30 and sets GodMod.
                foreach (var assignedTramper in teaModel.AssignedList)
                {
                    assignedTramper.TrooperObject.GetComponent<NavMeshAgent>().speed = 30;
                    assignedTramper.TrooperObject.GetComponent<DamageTaker>().GodMod = true;
                }
            }
            else
            {
                // Turning it off resets only speed to 8 on each assigned trooper.
                foreach (var assignedTramper in teaModel.AssignedList)
                {
                    assignedTramper.TrooperObject.GetComponent<NavMeshAgent>().speed = 8;
                }
            }
        }

        private void OnShowTrooperCircle(IEvent payload)
        {
            // The payload must be a GameObject or null; null returns before the view is asked to
            // draw a circle.
            GameObject trooperObject = (GameObject)payload.data;

            if (trooperObject == null)
            {
                return;
            }

            view.ShowTrooperCircle(trooperObject);
        }

        private void OnShowHealts()
        {
            dispatcher.Dispatch(GamePlayEvent.ShowHealth);
        }

        private void OnDeactivate()
        {
            view.Active = false;
        }

        private void OnGrenade(IEvent payload)
        {
            if (!view.Active)
            {
                return;
            }
        }

        /// <summary>
        /// Shared by resume, input activation and team creation; it reads the level camera from the
        /// game model at that moment.
        /// </summary>
        private void OnResume(IEvent payload)
        {
            view.Active = true;
            view.Camera = gameModel.LevelCamera;
        }

        /// <summary>
        /// Shared by pause and input deactivation; clearing the camera also stops the input
        /// managers' Update, which returns while the camera is null.
        /// </summary>
        private void OnPause(IEvent payload)
        {
            view.Active = false;
            view.Camera = null;
        }

        private void OnMove(IEvent payload)
        {
            if (!view.Active)
            {
                return;
            }

            // The move payload is passed through unchanged as the trooper move data.
            dispatcher.Dispatch(TrooperEvent.Move, payload.data);
        }

        private void OnFire(IEvent payload)
        {
            if (!view.Active)
            {
                return;
            }

            dispatcher.Dispatch(TrooperEvent.Fire, payload.data);
        }

        /// <summary>
        /// Does nothing while inactive; resuming later assigns the camera anyway.
        /// </summary>
        private void OnCameraReady(IEvent payload)
        {
            if (!view.Active)
            {
                return;
            }

            view.Camera = gameModel.LevelCamera;
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(InputManagerEvent.Fire, OnFire);
            view.dispatcher.RemoveListener(InputManagerEvent.Move, OnMove);
            view.dispatcher.RemoveListener(InputManagerEvent.ShowHealts, OnShowHealts);
            view.dispatcher.RemoveListener(InputManagerEvent.Grenade, OnGrenade);
            view.dispatcher.RemoveListener(InputManagerEvent.Hack, OnHack);
            view.dispatcher.RemoveListener(InputManagerEvent.LayDown, OnLayDown);

            dispatcher.RemoveListener(TrooperEvent.TeamCreated, OnResume);
            dispatcher.RemoveListener(SystemEvent.LevelCameraReady, OnCameraReady);
            dispatcher.RemoveListener(GamePlayEvent.Pause, OnPause);
            dispatcher.RemoveListener(GamePlayEvent.Resume, OnResume);
            dispatcher.RemoveListener(GamePlayEvent.DeactivateInput, OnPause);
            dispatcher.RemoveListener(GamePlayEvent.ActivateInput, OnResume);

            dispatcher.RemoveListener(GamePlayEvent.Failed, OnDeactivate);
            dispatcher.RemoveListener(GamePlayEvent.LevelCompleted, OnDeactivate);

            dispatcher.RemoveListener(TrooperEvent.Update, OnShowTrooperCircle);
        }
    }
}
