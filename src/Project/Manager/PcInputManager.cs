/*
 * Mouse and keyboard version of the input manager. After the camera, UI and Active checks, a left
 * press tries the health bar, then fire, then move. Holding the button while Dragging repeats Move
 * on a 500 ms cycle. Releasing after more than 500 ms clears Dragging unless a health bar is
 * shown. H toggles the hack and L lays down. The scroll wheel zooms. Timing uses the DateTime.Now
 * wall clock rather than game time.
 */
using System;
using Assets.Scripts.Project.Config;
using Assets.Scripts.Project.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Manager
{
    public class PcInputManager : AbstractInputManager
    {
        private Ray _ray;
        private float _fov;
        private const float Sensitivity = 20;

        private DateTime _touchTime;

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

            if (Input.GetMouseButtonDown(0))
            {
                Dragging = false;

                _ray = _camera.ScreenPointToRay(Input.mousePosition);

                if (ShowHealthBar(_ray))
                {
                    return;
                }

                if (Fire(_ray))
                {
                    return;
                }

                _touchTime = DateTime.Now;

                Move(_ray, true);
            }
            else if (Input.GetMouseButton(0))
            {
                TimeSpan ts = DateTime.Now.Subtract(_touchTime);

                // Same cycle as the touch version: Move runs in the last 50 ms of each 500 ms
                // window, and the added 50 ms pushes elapsed time back below 450.
                if ((ts.TotalMilliseconds%500) > 450 && Dragging)
                {
                    _touchTime = _touchTime.AddMilliseconds((50));

                    _ray = _camera.ScreenPointToRay(Input.mousePosition);

                    Move(_ray, true);

                    return;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                TimeSpan ts = DateTime.Now.Subtract(_touchTime);

                if (ts.TotalMilliseconds > 500 && Dragging)
                {
                    _ray = _camera.ScreenPointToRay(Input.mousePosition);

                    if (ShowHealthBar(_ray))
                    {
                        return;
                    }

                    Dragging = false;

                    return;
                }
            }

            // Key and zoom handling run only on frames where no mouse branch returned early.
            if (Input.GetKeyDown(KeyCode.H))
            {
                Hack();
            }

            if (Input.GetKeyDown(KeyCode.L))
            {
                LayDown();
            }

            Zoom();
        }

        private void Zoom()
        {
            _fov = _camera.fieldOfView;
            // Scrolling subtracts axis times 20 degrees; a wheel value of 0.1 narrows the view by
            // 2 degrees before clamping to the configured range.
            _fov -= (Input.GetAxis("Mouse ScrollWheel")*Sensitivity);

            _fov = Mathf.Clamp(_fov, GameConstant.CameraMinFov, GameConstant.CameraMaxFov);

            _camera.fieldOfView = _fov;
        }
    }
}
