/*
 * Drives the lobby camera as a state machine held in CurrentState. In the lobby, a horizontal drag
 * moves the ObjectToFollow target, clamped to the border limits, and the camera eases toward it
 * each frame. A short tap raycasts into the scene and, by the tag of the hit object, opens trooper
 * info, the boxing machine, the mission table map or the top list. Moves to the map, mission and
 * boxing views are DOTween moves of both the camera and ObjectToLook, whose completion callbacks
 * set the arrival state and dispatch the matching LobbyCameraEvent. Blocked ignores taps and
 * drags, and MapToLobby flies the camera back to the stored follow position before LobbyArrived
 * makes it Movable.
 */
using System;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.View.Map;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.Trooper;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Project.View.Lobby
{
    public class LobbyCameraView : ModelView
    {
        /// <summary>
        /// Multiplier from viewport units to world units for a drag: moving the pointer across a
        /// tenth of the screen width shifts the follow target 0.8 units on x.
        /// </summary>
        private float dragSpeed = 8;
        /// <summary>
        /// Lerp rate: at 60 fps the factor is 8 × 0.0167 ≈ 0.13, so the camera closes about 13% of
        /// its remaining gap per frame; a frame longer than 0.125 s makes the factor reach 1 and
        /// the camera snaps onto the target.
        /// </summary>
        private float MovementSpeed = 8;

        /// <summary>
        /// Bounds on the follow target's local x, applied by CheckBorders after each drag step.
        /// </summary>
        public float LeftBorderLimit;
        public float RightBorderLimit;

        /// <summary>
        /// Moving means the camera is gliding toward the follow target; Movable means it has
        /// settled within 0.01 on x and waits for a drag.
        /// </summary>
        public CameraState _currentState = CameraState.Moving; // Stage of the Camera

        // Objects to follow
        public Transform ObjectToFollow;
        public Transform ObjectToLook;

        public Transform MissionTable;
        public Transform BoxingMachine;

        public Marker MapMarker;
        public GiftBox BoxingMarker;

        //Related to Dragging
        Vector3 _mouseOrigin;
        private Camera _currentCamera;
        private RaycastHit _hit;
        private Ray _ray;

        private PlayerTrooperVo _currentVo;
        private float _interpolation;
        /// <summary>
        /// Last camera position written by MoveCam; MapToLobby reuses its x to place the look
        /// target on return.
        /// </summary>
        private Vector3 _pos;
        private Vector3 _lookPos;

        public CameraState CurrentState
        {
            get { return _currentState; }
            set { _currentState = value; }
        }

        public Vector3 HoverPosition;
        /// <summary>
        /// Press time, compared on release to tell a tap from a drag.
        /// </summary>
        private DateTime _touchTime;

        [UsedImplicitly]
        protected override void Start()
        {
            base.Start();
            CurrentState = CameraState.Moving;
            _currentCamera = GetComponent<Camera>();
            // Copy taken once so MapToLobby can restore the look target's original height and
            // depth after the table views have moved it.
            _lookPos = new Vector3(ObjectToLook.position.x, ObjectToLook.position.y, ObjectToLook.position.z);
            MoveCam();
        }


        [UsedImplicitly]
        private void Update()
        {
            if (_currentState == CameraState.Moving)
            {
                // Once the camera x is within 0.01 of the target it becomes Movable, and MoveCam
                // stops moving it.
                if (Mathf.Abs(transform.position.x - ObjectToFollow.position.x) < 0.01f)
                {
                    CurrentState = CameraState.Movable;
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                if (_currentState == CameraState.Moving)
                {
                    // Pressing during a glide pins the target to the camera, so the camera stops
                    // instead of carrying on toward the old target while a new drag starts.
                    ObjectToFollow.position = transform.position;
                }

                // Viewport coordinates run from 0 to 1, so the drag distance does not depend on
                // screen resolution.
                _mouseOrigin = _currentCamera.ScreenToViewportPoint(Input.mousePosition);
                _ray = _currentCamera.ScreenPointToRay(Input.mousePosition);

                _touchTime = DateTime.Now;
            }

            else if (Input.GetMouseButton(0))
            {
                if (_currentState == CameraState.Movable || _currentState == CameraState.Moving)
                {
                    if (_currentState == CameraState.Movable)
                    {
                        CurrentState = CameraState.Moving;
                    }

                    Vector3 pos = _currentCamera.ScreenToViewportPoint(Input.mousePosition) - _mouseOrigin;
                    // The origin is reset every frame, so pos holds only this frame's movement,
                    // not the total since the press.
                    _mouseOrigin = _currentCamera.ScreenToViewportPoint(Input.mousePosition);

                    // Subtracted so the scene follows the finger: dragging right by 0.1 of the
                    // viewport moves the target 0.8 units left.
                    ObjectToFollow.position -= new Vector3(pos.x * dragSpeed, 0, 0);
                    CheckBorders();
                }
            }

            else if (Input.GetMouseButtonUp(0))
            {
                TimeSpan diff = DateTime.Now.Subtract(_touchTime);
                // A release more than 150 ms after the press ends a drag rather than a tap, so at
                // 200 ms only the camera is refreshed; in Blocked no tap is handled at all.
                if (diff.TotalMilliseconds > 150 || _currentState == CameraState.Blocked)
                {
                    MoveCam();
                    return;
                }

                _ray = _currentCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(_ray, out _hit, 100))
                {
                    // Each handled lobby branch calls MoveCam itself and returns, so the trailing
                    // MoveCam does not run a second time this frame.
                    if (_hit.transform.tag == "Trooper")
                    {
                        if (_currentState == CameraState.Movable || _currentState == CameraState.Moving)
                        {
                            ClickTrooper();
                            MoveCam();
                            return;
                        }
                    }


                    if (_hit.transform.tag == "Boxing")
                    {
                        if (_currentState == CameraState.Movable || _currentState == CameraState.Moving)
                        {
                            GoToBoxing();
                            BoxingMarker.Close();
                            MoveCam();
                            return;
                        }
                    }

                    if (_hit.transform.tag == "MissionTable")
                    {
                        if (_currentState == CameraState.Movable || _currentState == CameraState.Moving)
                        {
                            CurrentState = CameraState.LookingMap;
                            // Stores the lobby position in the follow target so MapToLobby can fly
                            // the camera back to it.
                            ObjectToFollow.position = transform.position;
                            MapMarker.Close();
                            model.ChangeTopBar(new TopBarElements[] {});
                            GoToMap();
                            MoveCam();
                            return;
                        }
                    }

                    // While the mission view is shown, tapping the table goes back to the map and
                    // tells listeners to close the team selection elements.
                    if (_hit.transform.tag == "MissionTable" && _currentState == CameraState.LookingMission)
                    {
                        GoToMap();
                        dispatcher.Dispatch(LobbyCameraEvent.CloseSelectTeamScreenElements);
                    }
                    else if (_hit.transform.tag == "TopList")
                    {
                        if (_currentState == CameraState.Movable || _currentState == CameraState.Moving)
                        {
                            dispatcher.Dispatch(LobbyCameraEvent.TopList);
                            MoveCam();
                            return;
                        }
                    }
                    else if (_hit.transform.tag == "MissionTrooper" && _currentState == CameraState.LookingMission)
                    {
                        dispatcher.Dispatch(LobbyCameraEvent.ClickedTrooper, new TeamTrooperVo
                        {
                            ClickedPosition = RectTransformUtility.WorldToScreenPoint(_currentCamera, _hit.transform.position),
                            TrooperView = _hit.transform.gameObject.GetComponent<TeamTrooperView>(),
                            TrooperVo = _hit.transform.gameObject.GetComponent<TeamTrooperView>().Vo
                        });
                    }
                }
            }

            // Reached on every path that did not return above, so MoveCam runs exactly once per
            // frame.
            MoveCam();
        }


        /// <summary>
        /// Reads the trooper data from the last raycast hit, so it must run right after a hit on a
        /// trooper; blocking and pinning the target keeps the camera still while the info is open.
        /// </summary>
        private void ClickTrooper()
        {
            _currentVo = _hit.transform.gameObject.GetComponent<LobbyTrooperView>().Vo;
            dispatcher.Dispatch(LobbyCameraEvent.ClickedTrooperInfo, _currentVo);
            CurrentState = CameraState.Blocked;
            ObjectToFollow.position = transform.position;
        }

        /// <summary>
        /// Only Moving changes the position, easing x and y toward the target; LookAt runs in every
        /// state so that tweened look targets stay in view.
        /// </summary>
        private void MoveCam()
        {
            if (_currentState == CameraState.Moving)
            {
                _interpolation = MovementSpeed * Time.deltaTime;
                _pos = transform.position;
                _pos.y = Mathf.Lerp(transform.position.y, ObjectToFollow.position.y, _interpolation);
                _pos.x = Mathf.Lerp(transform.position.x, ObjectToFollow.position.x, _interpolation);
                transform.position = _pos;
                // The look target sits at 2.5 times the camera x, so the view angle turns as the
                // camera pans: a camera at x = 2 looks toward x = 5.
                ObjectToLook.position = new Vector3(_pos.x * 2.5f, ObjectToLook.position.y, ObjectToLook.position.z);
            }

            gameObject.transform.LookAt(ObjectToLook);
        }

        /// <summary>
        /// Both checks use the position read before clamping; if the left limit were above the
        /// right one, both branches would run and the left limit would win.
        /// </summary>
        private void CheckBorders()
        {
            Vector3 pos = ObjectToFollow.localPosition;
            if (pos.x > RightBorderLimit)
            {
                ObjectToFollow.localPosition = new Vector3(RightBorderLimit, pos.y, pos.z);
            }

            if (pos.x < LeftBorderLimit)
            {
                ObjectToFollow.localPosition = new Vector3(LeftBorderLimit, pos.y, pos.z);
            }
        }


        public void MapToMission()
        {
            // Only the camera tween's completion calls MissionArrived, and the state stays
            // unchanged during the 1.5 s flight.
            transform.DOMove(MissionTable.position + new Vector3(0, 1, -11.5f), 1.5f).SetEase(Ease.InOutQuad)
                .OnComplete(MissionArrived);
            ObjectToLook.DOMove(MissionTable.position + new Vector3(0, 1, 1), 1.5f).SetEase(Ease.InOutQuad);
        }

        public void MissionArrived()
        {
            CurrentState = CameraState.LookingMission;
            dispatcher.Dispatch(LobbyCameraEvent.MissionScreen);
        }

        public void GoToMap()
        {
            dispatcher.Dispatch(LobbyCameraEvent.ClearTopBar);
            transform.DOMove(MissionTable.position + new Vector3(0, 3.5f, -2f), 1.5f).SetEase(Ease.InOutQuad)
                .OnComplete(MapArrived);
            ObjectToLook.DOMove(MissionTable.position + new Vector3(0, 0f, -.1f), 1.5f).SetEase(Ease.InOutQuad);
        }

        public void MapArrived()
        {
            CurrentState = CameraState.LookingMap;
            dispatcher.Dispatch(LobbyCameraEvent.MapScreen);
        }

        /// <summary>
        /// Blocked during the 1.5 s return so no drag or tap interferes; the markers reopen, and
        /// the camera flies to the stored follow target.
        /// </summary>
        public void MapToLobby()
        {
            CurrentState = CameraState.Blocked;
            MapMarker.Open();
            BoxingMarker.Open();
            transform.DOMove(ObjectToFollow.position, 1.5f).SetEase(Ease.InOutQuad)
                .OnComplete(LobbyArrived);
            // Rebuilds the lobby look point from the last MoveCam x and the height and depth saved
            // in Start.
            ObjectToLook.DOMove(new Vector3(_pos.x * 2.5f, _lookPos.y, _lookPos.z), 1.5f).SetEase(Ease.InOutQuad);
        }

        public void LobbyArrived()
        {
            CurrentState = CameraState.Movable;
        }

        public void GoToBoxing()
        {
            // BoxArrived is chained to the look target's tween rather than the camera's; both last
            // 1.5 s, and the field of view widens to 60 meanwhile.
            CurrentState = CameraState.Blocked;
            ObjectToFollow.position = transform.position;
            _currentCamera.DOFieldOfView(60, 1.5f).SetEase(Ease.InOutQuad);
            transform.DOMove(BoxingMachine.position + new Vector3(6.92f, 2.83f, -4.63f), 1.5f).SetEase(Ease.InOutQuad);
            ObjectToLook.DOMove(BoxingMachine.position + new Vector3(1.87f, 1.71f, 7.65f), 1.5f).SetEase(Ease.InOutQuad)
                .OnComplete(BoxArrived);
        }

        /// <summary>
        /// Does nothing before Start has fetched the camera or when the field of view is already
        /// exactly 30.
        /// </summary>
        public void FixFOV()
        {
            if (_currentCamera == null)
            {
                return;
            }

            if (_currentCamera.fieldOfView == 30)
            {
                return;
            }

            _currentCamera.DOFieldOfView(30, 1.5f).SetEase(Ease.InOutQuad);
        }


        public void BoxArrived()
        {
            CurrentState = CameraState.Boxing;
            dispatcher.Dispatch(LobbyCameraEvent.BoxingScreen);
        }
    }
}
