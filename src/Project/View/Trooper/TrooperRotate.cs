/*
 * Spins the trooper model around its vertical axis by touch drag. A drag starts once a Moved touch
 * hits an object tagged "Trooper", and the change in the horizontal mouse axis then turns the
 * model. While a touch is in any phase other than Moved or Ended, the stored speed `_fDifX` is
 * nudged toward 0.5 and, above 0.6, keeps turning the model in the last drag direction.
 * TrooperRotationReset sets `_startTransform` plus a fixed yaw, then tweens, dispatching
 * RotateActive false before the tween and true when it completes.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.Team;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Trooper
{
    public class TrooperRotate : EventView
    {
        public GameObject Trooper;
        public GameObject PlayerDetailsPanel;
        
        private Quaternion _startTransform;
        private float _fLastX;
        private float _fDifX;
        public float FSteps;
        private int _direction = 1;
        private int _rotateValue;

        private bool _moveActive;

        /// <summary>
        /// `right` picks 200 degrees and otherwise 160, which is 20 degrees either side of 180. The
        /// one-second tween follows, and its completion dispatches RotateActive true.
        /// </summary>
        public void TrooperRotationReset(bool right)
        {
            dispatcher.Dispatch(TrooperRotateEvent.RotateActive, false);
            if (right)
            {
                _rotateValue = 200;
            }
            else
            {
                _rotateValue = 160;
            }
            Trooper.transform.rotation = _startTransform;
            Trooper.transform.Rotate(Vector3.up, _rotateValue);
            Trooper.transform.DOLocalRotate(transform.up, 1f).OnComplete(() => dispatcher.Dispatch(TrooperRotateEvent.RotateActive, true));
        }

        private void Update()
        {
            // Nothing runs while the model is hidden or no finger is down, so coasting happens
            // only during a touch.
            if (!Trooper.gameObject.activeSelf)
            {
                return;
            }
            if (Input.touchCount == 0)
            {
                return;
            }
            // A held, stationary finger zeroes the speed, which stops any coasting.
            if (Input.touches[0].phase == TouchPhase.Stationary)
            {
               _fDifX = 0;
            }
            if (Input.touches[0].phase == TouchPhase.Ended)
            {
                _moveActive = false;
            }
            else if (Input.touches[0].phase == TouchPhase.Moved)
            {
                RaycastHit hit;
                // Casts a ray up to 100 units from the mouse position; only a hit on a
                // "Trooper"-tagged object starts dragging.
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100) && hit.transform.tag == "Trooper")
                {
                    _moveActive = true;
                }
            }
            else
            {
                // Example: a speed of 8 drops to 7 and then 6.95 in one frame and rotates by that
                // amount. Values near 0.5 hover around 0.5, which is below the 0.6 threshold, so
                // the spinning stops.
                if (_fDifX > 5)
                {
                    _fDifX--;
                }
                if (_fDifX > 0.5f)
                {
                    _fDifX -= 0.05f;
                }
                if (_fDifX < 0.5f)
                {
                    _fDifX += 0.05f;
                }
                if (_fDifX > 0.6f)
                {
                    Trooper.transform.Rotate(Vector3.up, _fDifX * _direction);
                }
            }
            
            
            if (_moveActive)
            {
                // `_fLastX` holds the negated axis value from the previous frame. Example:
                // `_fLastX` of 0 and an axis of 2 give a speed of 2, a rotation of -2 and
                // `_fLastX` of -2. The next frame, an axis of 2 gives a speed of 4.
                _fDifX = Mathf.Abs(_fLastX - Input.GetAxis("Mouse X"));
                if (_fLastX < Input.GetAxis("Mouse X"))
                {
                    _direction = -1;
                    Trooper.transform.Rotate(Vector3.up, -_fDifX);
                }
                if (_fLastX > Input.GetAxis("Mouse X"))
                {
                    _direction = 1;
                    Trooper.transform.Rotate(Vector3.up, _fDifX);
                }
                _fLastX = -Input.GetAxis("Mouse X");
            }
        }
    }
}
