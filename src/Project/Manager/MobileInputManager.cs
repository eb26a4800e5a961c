/*
 * Turns touch input into the input actions of AbstractInputManager. Each frame it first checks for
 * a camera, a pointer over the UI and Active. It then scans all touches for a downward swipe that
 * lays the team down. Next it handles a single touch: on press it tries the health bar, then fire,
 * then move. While the touch is held and Dragging is set, it repeats Move on a 500 ms cycle. On
 * release after more than 500 ms of dragging, it checks the health bar and clears Dragging. Times
 * are milliseconds taken from realtimeSinceStartup.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Manager
{
    public class MobileInputManager : AbstractInputManager
    {
        private Ray _ray;
        private float _touchTime;
        private float _timeDistance;
        private Vector3 _fp;   // first finger position
        private Vector3 _lp;   // last finger position
        private float _dragDistance;
        /// <summary>
        /// Collects Moved positions from every finger across frames until a touch ends; the list
        /// then defines the swipe's start and end.
        /// </summary>
        private System.Collections.Generic.List<Vector3> _touchPositions;

        public float ZoomSpeed = 0.25f;

        protected override void Start()
        {
            base.Start();

            // Screen.height is an int, so this is integer math: 1080 gives 216 pixels and 1079
            // gives 215.
            _dragDistance = Screen.height*20/100;

            _touchPositions = new System.Collections.Generic.List<Vector3>();
        }

        // Update is called once per frame
        [UsedImplicitly]
        private void Update()
        {
            if (_camera == null)
            {
                return;
            }

            if (IsPointerOverUiObject())
            {
                return;
            }

            if (Active == false)
            {
                return;
            }

            CheckLayDown();

            if (Input.touchCount == 1)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    Dragging = false;

                    _ray = _camera.ScreenPointToRay(Input.mousePosition);

                    // Priority is health bar, then fire, then move; the first one that handles the
                    // ray ends the frame.
                    if (ShowHealthBar(_ray))
                    {
                        return;
                    }

                    if (Fire(_ray))
                    {
                        return;
                    }

                    // The press time is recorded only when the press becomes a move, so the drag
                    // timers measure from that move.
                    _touchTime = Time.realtimeSinceStartup*1000;

                    Move(_ray, true);
                }
                else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary)
                {
                    _timeDistance = Time.realtimeSinceStartup*1000 - _touchTime;

                    // Fires in the last 50 ms of each 500 ms window. At 470 ms elapsed, 470 % 500
                    // = 470 > 450, so Move runs and _touchTime moves 50 ms later. Elapsed time
                    // then reads 420 and must climb past 450 again before the next Move.
                    if ((_timeDistance%500) > 450 && Dragging)
                    {
                        _touchTime += 50;

                        _ray = _camera.ScreenPointToRay(Input.touches[0].position);

                        Move(_ray, true);

                        return;
                    }
                }
                else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
                {
                    _timeDistance = Time.realtimeSinceStartup*1000 - _touchTime;

                    // A release only counts as the end of a drag after more than 500 ms; Dragging
                    // stays set when the release lands on a health bar.
                    if (_timeDistance > 500 && Dragging)
                    {
                        _ray = _camera.ScreenPointToRay(Input.touches[0].position);

                        if (ShowHealthBar(_ray))
                        {
                            return;
                        }

                        Dragging = false;

                        return;
                    }
                }
            }

            // Reached whenever no branch above returned. SetPos returns at once when there is no
            // touch.
            if (Input.GetMouseButtonDown(0))
            {
                SetPos(true);
            }
        }

        /// <summary>
        /// Repeats the press sequence using the first touch's position; showCursor is passed
        /// through to Move.
        /// </summary>
        private void SetPos(bool showCursor)
        {
            if (Input.touchCount < 1)
            {
                return;
            }

            _ray = _camera.ScreenPointToRay(Input.touches[0].position);

            if (ShowHealthBar(_ray))
            {
                return;
            }

            if (Fire(_ray))
            {
                return;
            }

            _touchTime = Time.realtimeSinceStartup*1000;
            Move(_ray, showCursor);
        }

        private void CheckLayDown()
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Moved)
                {
                    _touchPositions.Add(touch.position);
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    // A touch that ends with no recorded Moved positions is a tap, so no swipe is
                    // measured.
                    if (_touchPositions.Count <= 0)
                    {
                        _touchPositions.Clear();
                        continue;
                    }

                    _fp = _touchPositions[0];
                    _lp = _touchPositions[_touchPositions.Count - 1];

                    // Example with a 216-pixel threshold: first (500, 800) and last (520, 400)
                    // give dx 20 and dy 400. The move is mostly vertical and ends lower in screen
                    // space, so LayDown runs.
                    if (Mathf.Abs(_lp.x - _fp.x) > _dragDistance || Mathf.Abs(_lp.y - _fp.y) > _dragDistance)
                    {
                        if (Mathf.Abs(_lp.x - _fp.x) < Mathf.Abs(_lp.y - _fp.y) && _lp.y < _fp.y)
                        {
                            LayDown();
                        }
                    }

                    // Each gesture is measured from its own first point.
                    _touchPositions.Clear();
                }
            }
        }
    }
}
