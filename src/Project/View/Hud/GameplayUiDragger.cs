/*
 * Base HUD handle for dragging a limited consumable from the UI into the level. While Count is
 * positive and no 2D trigger overlaps it, dragging shows the ItemBeingDragged proxy under the
 * pointer. Ending the drag casts _ray from the mediator-set camera and snaps the proxy back,
 * leaving subclasses to act on the ray. A short tap, or a press with zero Count, dispatches
 * OpenMap.
 */
using System;
using Assets.Scripts.Project.Entity.Level;
using CodeStage.AntiCheat.ObscuredTypes;
using JetBrains.Annotations;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Project.View.Hud
{
    public class GameplayUiDragger : EventView, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler,
        IPointerUpHandler, IGameplayUiDragger
    {
        public GameObject ItemBeingDragged;
        private Vector3 _startPosition;
        private Canvas _myCanvas;
        private Vector2 _pos;
        private Camera _camera;
        protected RaycastHit _hit;
        protected Ray _ray;
        private DateTime _touchTime;
        protected LevelCamera _levelCamera;
        /// <summary>
        /// Cleared while a 2D trigger overlaps; overlaps aren't counted, so the first exit sets it
        /// again.
        /// </summary>
        protected bool _drag = true;

        public virtual GameplayDragType Type
        {
            get { return GameplayDragType.Empty; }
        }

        public Camera Camera
        {
            set { _camera = value; }
        }

        public ObscuredInt Count { get; set; }

        [UsedImplicitly]
        protected override void Start()
        {
            base.Start();
            _myCanvas = this.GetComponentInParent<Canvas>();
            _levelCamera = LevelCamera.main.transform.parent.GetComponent<LevelCamera>();
        }

        protected bool CheckDragger()
        {
            // Count is an obscured int and is cast before comparing; all three drag handlers
            // return early when this is false.
            if ((int) Count > 0 && _drag)
            {
                return true;
            }
            return false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!CheckDragger()) return;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                _myCanvas.transform as RectTransform, Input.mousePosition, _myCanvas.worldCamera, out _pos);
            // The pointer is mapped into the canvas's local space and back to world space, so the
            // proxy follows the pointer across the canvas.
            ItemBeingDragged.transform.position = _myCanvas.transform.TransformPoint(_pos);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!CheckDragger()) return;
            ItemBeingDragged.SetActive(true);
            _startPosition = ItemBeingDragged.transform.position;
            dispatcher.Dispatch(GameplayDragEvent.TrooperStopping);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (!CheckDragger()) return;
            if (_camera == null)
            {
                Debug.LogWarning("Camera is null or StopDrag is true.");
                return;
            }

            _ray = _camera.ScreenPointToRay(Input.mousePosition);
            ItemBeingDragged.SetActive(false);
            ItemBeingDragged.transform.position = _startPosition;
        }

        
        private void OnTriggerEnter2D(Collider2D other)
        {
            Debug.Log(other.name);
            _drag = false;
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            Debug.Log(other.name);
            _drag = true;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _touchTime = DateTime.Now;
            if ((int) Count != 0) return;
            // With nothing left, the press opens the map at once, and MinValue makes the next
            // pointer-up measure a huge press time, so it does not dispatch OpenMap again.
            _touchTime = DateTime.MinValue;
            dispatcher.Dispatch(GameplayDragEvent.OpenMap);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            TimeSpan pressTime = DateTime.Now.Subtract(_touchTime);
            // A press under 150 ms counts as a tap: down at 0 ms and up at 120 ms opens the map,
            // while 200 ms does nothing here.
            if (pressTime.TotalMilliseconds < 150)
            {
                dispatcher.Dispatch(GameplayDragEvent.OpenMap);
                return;
            }
        }

        /// <summary>
        /// Exposes the view's own dispatcher through the interface that the mediator is injected
        /// with.
        /// </summary>
        IEventDispatcher IGameplayUiDragger.dispatcher
        {
            get { return base.dispatcher; }
        }
    }
}
