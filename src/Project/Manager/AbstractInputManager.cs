/*
 * Turns pointer rays into gameplay commands. `Fire`, `Move` and `ShowHealthBar` each raycast
 * against one layer, apply their guards, dispatch an `InputManagerEvent`, and play a DOTween
 * cursor animation. These methods all share one `RaycastHit` field, so `Grenade` uses whatever
 * point the previous raycast left there. The enemy and team circles are reparented onto their
 * targets while animating and moved back under `CursorCircle` when their shrink tween completes.
 * While the captain has an enabled `JoystickBehaviour`, firing, moving and the move and team
 * cursor animations are suppressed.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Team;
using DG.Tweening;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Project.Manager
{
    public class AbstractInputManager : EventView, IInputManager
    {
        public Transform CursorObject;
        public Transform CursorHead;
        public Transform CursorCircle;
        public Transform MoveCircle;
        public Transform EnemyCircle;
        public Transform TeamCircle;

        [Inject] public ITeamModel teamModel { get; set; }
        [Inject] public IGameModel gameModel { get; set; }

        /// <summary>
        /// Filled only through the write-only `Camera` property, so derived classes read this field
        /// directly.
        /// </summary>
        protected Camera _camera;

        /// <summary>
        /// Point to which the camera ray hits
        /// </summary>
        private RaycastHit _hit;

        /// <summary>
        /// Position that is fired at
        /// </summary>
        private Vector3 _firePosition;

        private Vector3 _cursorPosition;

        /// <summary>
        /// Reused for every UI raycast so that each check does not allocate new event data and a
        /// new result list.
        /// </summary>
        private PointerEventData _eventDataCurrentPosition;
        private System.Collections.Generic.List<RaycastResult> _results;

        /// <summary>
        /// Reusable path buffer passed to `NavMesh.CalculatePath` in `Move`.
        /// </summary>
        private NavMeshPath _navMeshPath;

        /// <summary>
        /// Set true by a successful `Move` and never cleared in this class.
        /// </summary>
        protected bool Dragging;

        /// <summary>
        /// Write-only: setting the property stores the camera in `_camera`.
        /// </summary>
        public virtual Camera Camera
        {
            set { _camera = value; }
        }

        public void Hack()
        {
            dispatcher.Dispatch(InputManagerEvent.Hack);
        }

        public void LayDown()
        {
            dispatcher.Dispatch(InputManagerEvent.LayDown);
        }

        public bool Active { get; set; }

        /// <summary>
        /// Explicit interface implementation that exposes the view's own dispatcher through
        /// `IInputManager`.
        /// </summary>
        IEventDispatcher IInputManager.dispatcher
        {
            get { return base.dispatcher; }
        }

        protected override void Start()
        {
            base.Start();

            // `Start` creates the UI raycast buffers. `IsPointerOverUiObject` also creates them
            // lazily if it runs before `Start`.
            _eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            _results = new System.Collections.Generic.List<RaycastResult>();

            _navMeshPath = new NavMeshPath();
        }

        protected bool IsPointerOverUiObject()
        {
            if (_eventDataCurrentPosition == null)
            {
                _eventDataCurrentPosition = new PointerEventData(EventSystem.current);
                _results = new System.Collections.Generic.List<RaycastResult>();
            }

            _eventDataCurrentPosition.position = Input.mousePosition;

            // `RaycastAll` refills the shared list at the current mouse position. Any UI hit there
            // makes this return true.
            EventSystem.current.RaycastAll(_eventDataCurrentPosition, _results);

            return _results.Count > 0;
        }

        protected bool Fire(Ray ray)
        {
            // The mask sets one bit for the layer index; for example, layer 9 gives 1 << 9 = 512.
            // Only hits within 100 units count.
            if (!Physics.Raycast(ray, out _hit, 100f, 1 << LayerMask.NameToLayer(GameLayer.EnemyCollider)))
                return false;

            // A hit is ignored only if a `DamageTaker` in its parent chain reports `IsDead`. A hit
            // with no `DamageTaker` still counts as a target.
            if (_hit.transform.GetComponentInParent<DamageTaker>() != null && _hit.transform.GetComponentInParent<DamageTaker>().IsDead)
            {
                return false;
            }

            // The joystick check runs after the raycast, so `_hit` is already overwritten even
            // when firing is refused.
            if (CheckJoystick())
            {
                return false;
            }

            // The fire position is the target's position raised by 1.5 units, but the dispatched
            // payload is the hit transform itself.
            _firePosition = _hit.transform.position;
            _firePosition.y += 1.5f;

            dispatcher.Dispatch(InputManagerEvent.Fire, _hit.transform);

            AnimateEnemyCircle();

            return true;
        }

        protected bool Grenade(Ray ray)
        {
            // No raycast is made and `ray` is not read. The point comes from whichever raycast
            // last wrote `_hit`.
            _firePosition = _hit.point;

            dispatcher.Dispatch(InputManagerEvent.Grenade, _firePosition);

            return true;
        }

        protected bool ShowHealthBar(Ray ray)
        {
            if (!Physics.Raycast(ray, out _hit, 100f, 1 << LayerMask.NameToLayer(GameLayer.Trooper)))
                return false;

            SetCursorPosition(_hit.point);
            // Parenting the team circle to the hit trooper makes it follow that trooper until
            // `TeamCircleOnComplete` moves it back.
            TeamCircle.SetParent(_hit.transform);
            AnimateTeamCircle();

            dispatcher.Dispatch(InputManagerEvent.ShowHealts);

            return true;
        }

        public void ShowTrooperCircle(GameObject trooper)
        {
            TeamCircle.SetParent(trooper.transform);
            SetCursorPosition(trooper.transform.position);
            AnimateTeamCircle();
        }

        protected bool Move(Ray ray, bool showCursor)
        {
            // While a drag is running in the game model, ground clicks do not move the team.
            if (gameModel.DraggerRunning)
                return false;

            if (!Physics.Raycast(ray, out _hit, 100f, 1 << LayerMask.NameToLayer(GameLayer.Ground)))
                return false;

            if (teamModel.Captain == null) return false;

            if (CheckJoystick())
            {
                return false;
            }

            // The path is measured from the captain's position, so only the captain's reachability
            // decides whether a move is allowed.
            var agent = teamModel.Captain.GetComponent<NavMeshAgent>();

            // `CalculatePath` fails only when no path exists at all. Partial paths pass this check
            // and are rejected by the status check below.
            if (!NavMesh.CalculatePath(agent.transform.position, _hit.point, NavMesh.AllAreas, _navMeshPath))
                return false;

            var distance = 0f;

            // The loop sums the segment lengths between path corners. For corners (0,0,0), (3,0,4)
            // and (3,0,10), the distance is 5 + 6 = 11. With fewer than two corners the distance
            // stays 0.
            for (var index = 0; index < _navMeshPath.corners.Length - 1; index++)
                distance += Vector3.Distance(_navMeshPath.corners[index], _navMeshPath.corners[index + 1]);

            // Any path that does not reach the clicked point exactly is refused, even though its
            // length was already summed.
            if (_navMeshPath.status != NavMeshPathStatus.PathComplete)
                return false;

            // Complete paths longer than 60 units are also refused, so far-away clicks do nothing.
            if (distance > 60) return false;

            Dragging = true;

            dispatcher.Dispatch(InputManagerEvent.Move, _hit.point);

            SetCursorPosition(_hit.point);

            if (showCursor)
                AnimateMoveCircle();

            return true;
        }

        private void SetCursorPosition(Vector3 point)
        {
            _cursorPosition.x = point.x;
            // The cursor is lifted 0.1 units above the hit point so it sits just over the surface.
            _cursorPosition.y = point.y + .1f;
            _cursorPosition.z = point.z;

            CursorObject.transform.position = _cursorPosition;
        }

        private void AnimateMoveCircle()
        {
            if (CheckJoystick())
            {
                return;
            }
            CursorObject.gameObject.SetActive(true);
            // The first child of `MoveCircle` is shown only at quality level 0.
            MoveCircle.GetChild(0).gameObject.SetActive(QualitySettings.GetQualityLevel() == 0 );
            // `DOKill(true)` completes any running tweens first, so their `OnComplete` callbacks
            // hide objects before they are reactivated and re-animated below.
            CursorCircle.DOKill(true);
            MoveCircle.DOKill(true);
            CursorHead.DOKill(true);

            CursorCircle.localScale = Vector3.one * .05f;
            CursorHead.localScale = Vector3.one;

            MoveCircle.gameObject.SetActive(true);
            CursorHead.gameObject.SetActive(true);

            // Both scale tweens target `CursorCircle`: it grows for 0.7 s, then shrinks to zero
            // from 0.7 s to 0.9 s, and the shrink's completion hides `MoveCircle`.
            CursorCircle.DOScale(Vector3.one, .7f)
                .SetEase(Ease.OutElastic);
            CursorCircle.DOScale(Vector3.zero, .2f)
                .SetDelay(.7f)
                .SetEase(Ease.InQuad)
                .OnComplete(() => { MoveCircle.gameObject.SetActive(false); });

            // The head makes one jump of height 2 over 0.9 s while spinning 360 degrees over 2 s.
            // Its shrink runs from 0.7 s and hides it at 0.9 s, before the spin finishes.
            CursorHead.DOLocalJump(Vector3.zero, 2, 1, .9f);
            CursorHead.DORotate(new Vector3(0, 360, 0), 2, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear);
            CursorHead.DOScale(Vector3.one * .05f, .2f)
                .SetDelay(.7f)
                .SetEase(Ease.InQuad)
                .OnComplete(() => { CursorHead.gameObject.SetActive(false); });
        }

        private void AnimateEnemyCircle()
        {
            // This animation returns quietly when no enemy circle is assigned. It has no joystick
            // check of its own; `Fire` already performs one before calling it.
            if (EnemyCircle == null)
            {
                return;
            }
            CursorObject.gameObject.SetActive(true);
            EnemyCircle.GetChild(0).gameObject.SetActive(QualitySettings.GetQualityLevel() == 0);
            EnemyCircle.DOKill(true);

            EnemyCircle.gameObject.SetActive(true);
            // Parenting to the hit transform and zeroing the local position centres the circle on
            // the target and lets it follow the target.
            EnemyCircle.SetParent(_hit.transform);
            EnemyCircle.localPosition = Vector3.zero;
            EnemyCircle.localScale = Vector3.zero;

            EnemyCircle.DOScale(Vector3.one, .7f)
                .SetEase(Ease.OutElastic);
            // The shrink starts at 0.5 s and ends at 0.7 s. `EnemyCircleOnComplete` then puts the
            // circle back under `CursorCircle` and hides it.
            EnemyCircle.DOScale(Vector3.one * .05f, .2f)
                .SetDelay(.5f)
                .SetEase(Ease.InQuad)
                .OnComplete(EnemyCircleOnComplete);
        }

        private void AnimateTeamCircle()
        {
            if (CheckJoystick())
            {
                return;
            }
            CursorObject.gameObject.SetActive(true);
            TeamCircle.DOKill(true);

            TeamCircle.gameObject.SetActive(true);
            TeamCircle.localPosition = Vector3.zero;
            // The circle starts at 0.05 scale, so the elastic grow tween starts from near zero
            // each time.
            TeamCircle.localScale = Vector3.one * .05f;

            TeamCircle.DOScale(Vector3.one, .7f)
                .SetEase(Ease.OutElastic);
            TeamCircle.DOScale(Vector3.one * .05f, .2f)
                .SetDelay(.7f)
                .SetEase(Ease.InQuad)
                .OnComplete(TeamCircleOnComplete);
        }

        private void TeamCircleOnComplete()
        {
            // Moving the circle back under `CursorCircle` stops it following the trooper before it
            // is hidden.
            TeamCircle.SetParent(CursorCircle.transform);
            TeamCircle.gameObject.SetActive(false);
        }

        private void EnemyCircleOnComplete()
        {
            EnemyCircle.SetParent(CursorCircle.transform);
            EnemyCircle.gameObject.SetActive(false);
        }
        /// <summary>
        /// Returns true only when the captain exists, has a `JoystickBehaviour`, and that component
        /// is enabled. Any missing piece counts as no joystick.
        /// </summary>
        private bool CheckJoystick()
        {
            var captain = teamModel.Captain;
            if (captain == null)
            {
                return false;
            }
            var playerMove = captain.transform.GetComponent<JoystickBehaviour>();
            if (playerMove == null)
            {
                return false;
            }
            if (playerMove.enabled)
            {
                return true;
            }
            return false;
        }
    }
}
