/*
 * Connects the level camera view to game events. Team creation and trooper deaths rebuild the
 * camera's target list, teleports redirect it and explosions shake it. Resume re-enables the
 * stored camera, and rotation reported by the view is broadcast as a move order to the point the
 * camera looks at. Two seconds after registration it stores the child Camera in the game model,
 * may turn on snow in snowy environments, and announces that the level camera is ready.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    using System.Collections;
    using Assets.Scripts.Core.Manager.Audio;
    using Assets.Scripts.Project.Enums;
    using Assets.Scripts.Project.Events;
    using Assets.Scripts.Project.Model;
    using Assets.Scripts.Project.Model.InfiniteLevel;
    using Assets.Scripts.Project.Model.Mission;
    using Assets.Scripts.Project.Model.Team;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class LevelCameraMediator : EventMediator
    {
        [Inject] public LevelCamera view { get; set; }
        [Inject] public IGameModel gameModel { get; set; }
        [Inject] public ITeamModel teamModel { get; set; }
        [Inject] public IInfiniteLevelModel infiniteLevelModel { get; set; }
        [Inject] public IMissionModel missionModel { get; set; }

        public enum LevelCameraEvent
        {
            RotatingCam
        }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(LevelCameraEvent.RotatingCam, OnRotatingCam);
            dispatcher.AddListener(TrooperEvent.TeamCreated, OnUpdateTarget);
            // TeamCreated has two handlers: one rebuilds the targets and the other enables
            // rotation on the view.
            dispatcher.AddListener(TrooperEvent.TeamCreated, OnRotateActive);
            dispatcher.AddListener(TrooperEvent.Killed, OnUpdateTarget);
            dispatcher.AddListener(GamePlayEvent.Resume, OnResume);
            dispatcher.AddListener(GamePlayEvent.Boom, OnExplosion);
            dispatcher.AddListener(GamePlayEvent.Teleport, OnTeleport);
            dispatcher.AddListener(TrooperEvent.Move, OnMove);

            StartCoroutine(LevelCameraReady());
            // Builds the initial target list right away instead of waiting for TeamCreated.
            OnUpdateTarget();
        }

        private void OnRotateActive()
        {
            view.RotateActive = true;
        }

        private IEnumerator LevelCameraReady()
        {
            // The model's camera and the ready event both come at least two seconds after
            // registration.
            yield return new WaitForSeconds(2);
            gameModel.LevelCamera = GetComponentInChildren<Camera>();

            if (gameModel.GameType == GameType.Infinite)
            {
                if (infiniteLevelModel.CurrentLevel.EnvironmentType == EnvironmentType.SnowAreas)
                {
                    // Integer Random.Range excludes the upper bound, so this picks 0 or 1 and
                    // shows snow about half the time.
                    view.Snow.SetActive(Random.Range(0, 2) == 1);
                }
            }
            else
            {
                if (missionModel.CurrentLevel.EnvironmentType == EnvironmentType.SnowAreas)
                {
                    view.Snow.SetActive(Random.Range(0, 2) == 1);
                }
            }

            dispatcher.Dispatch(SystemEvent.LevelCameraReady);
        }

        private void OnTeleport(IEvent payload)
        {
            // The payload is cast to Transform, and TeleporterMediator sends the destination gate;
            // any other type throws InvalidCastException.
            view.LookTo((Transform) payload.data);
        }

        private void OnMove(IEvent payload)
        {
        }

        public void OnExplosion()
        {
            view.Shake();
            dispatcher.Dispatch(AudioEvent.Play, "boom");
        }

        private void OnResume()
        {
            if (gameModel == null)
            {
                return;
            }

            // Only re-enables once the model reports the camera ready and holds one; an earlier
            // resume does nothing.
            if (gameModel.LevelCameraReady && gameModel.LevelCamera != null)
            {
                gameModel.LevelCamera.enabled = true;
            }
        }

        private void OnUpdateTarget()
        {
            // With the whole team dead only the cursor is dropped, and any other targets stay in
            // the list.
            if (teamModel.IsAllDead)
            {
                view.TargetList.Remove(view.Cursor);
                return;
            }

            // Rebuilt from scratch so a killed captain does not stay a target; the cursor is
            // always the first entry.
            view.TargetList.Clear();
            view.TargetList.Add(view.Cursor);

            if (teamModel.Captain == null)
            {
                return;
            }
            
            // The cursor moves onto the captain, the captain becomes the second target, and intro
            // is set only when a captain exists.
            view.Cursor.transform.position = teamModel.Captain.transform.position;
            view.TargetList.Add(teamModel.Captain.transform);
            view.intro = true;
        }


        private void OnRotatingCam()
        {
            // The view's look point is sent as the TrooperEvent.Move payload, and the cursor jumps
            // to the same point.
            dispatcher.Dispatch(TrooperEvent.Move, view.CamLookingTo);
            view.Cursor.transform.position = view.CamLookingTo;
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(LevelCameraEvent.RotatingCam, OnRotatingCam);
            dispatcher.RemoveListener(TrooperEvent.TeamCreated, OnUpdateTarget);
            dispatcher.RemoveListener(TrooperEvent.Killed, OnUpdateTarget);
            dispatcher.RemoveListener(GamePlayEvent.Resume, OnResume);
            dispatcher.RemoveListener(GamePlayEvent.Boom, OnExplosion);
            dispatcher.RemoveListener(GamePlayEvent.Teleport, OnTeleport);
            dispatcher.RemoveListener(TrooperEvent.Move, OnMove);
            dispatcher.RemoveListener(TrooperEvent.TeamCreated, OnRotateActive);
        }
    }
}
