/*
 * Steers a camera rig that follows the average position of TargetList, turns towards a cursor or a
 * set yaw, and widens its field of view to keep the targets in view. Each physics step, Settings
 * picks height and damping from the target count, and HandRotate may hand control to
 * LevelCamRotate. Otherwise Move, Rotate, FixMapIcon and Zoom run in that order. Move uses a
 * raycast onto the CameraPlane layer so that the point the camera looks at, not the rig itself,
 * sits over the targets.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Config;
using DG.Tweening;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Level
{
    public class LevelCamera : EventView
    {
        public List<Transform> TargetList;
        public GameObject Snow;
        
        private Vector3 m_DesiredPosition;
        private Vector3 shiftVector;
        private Vector3 m_MoveVelocity;
        private Vector3 m_MoveVelocity2;
        private float m_ZoomSpeed;
        private float m_RotVelocity;
        private float m_DampRotate = 3f;
        private float m_DampTime = 0.6f;

        private RaycastHit[] hits;
        private RaycastHit hit;

        public Camera cam;
        public float y;

        private Vector3 _camHeight;

        /// <summary>
        /// This is set in Start; InteractionTriggerView skips its Update while it is still null.
        /// </summary>
        public static Camera main;

        public Transform Cursor;

        public bool RotateActive = false;
        public Transform MapIcon;

        [HideInInspector]
        public float angleDif;
        [HideInInspector]
        public float camRot;
        Vector3 posV;

        [HideInInspector]
        public Vector3 CamLookingTo;

        JoystickBehaviour JK;
        public float m_ScreenEdgeBuffer = 25.0f;
        public float size = 40f;

        public GameObject background;
        public bool intro = true;
        private Vector3 _pos;

        private Vector3 desiredLocalPos;
        private Vector3 targetLocalPos;
        private Vector3 desiredPosToTarget;

        protected override void Start()
        {
            base.Start();

            m_DesiredPosition = transform.position;
            m_DesiredPosition.y = 0;
            _camHeight = new Vector3(0, y, 0);
            main = GetComponentInChildren<Camera>();

            // The rig starts 12 units above its normal height with a steep 70 degree pitch and a
            // shake.
            transform.position += new Vector3(0, y + 12, 0);
            cam.transform.localEulerAngles = new Vector3(70, 0, 0);
            cam.DOShakePosition(2, 3, 10, 90, true);

            Cursor.hasChanged = false;
        }

        [UsedImplicitly]
        private void FixedUpdate()
        {
            Settings();

            if (HandRotate()) return;

            Move();
            Rotate();
            FixMapIcon();
            Zoom();
        }

        /// <summary>
        /// With exactly one target, the rig stays 12 units higher and follows slowly. The first
        /// step with any other count ends the intro by easing the pitch to 45 degrees over 2 s;
        /// after that, only the normal height is set.
        /// </summary>
        private void Settings()
        {
            if (TargetList.Count == 1)
            {
                _camHeight = new Vector3(0, y + 12, 0);
                m_DampTime = 2.1f;
            }
            else if (intro)
            {
                m_DampTime = 0.6f;
                _camHeight = new Vector3(0, y, 0);
                cam.transform.DOLocalRotate(new Vector3(45, 0, 0), 2).SetEase(Ease.Linear);
                intro = false;
            }
            else
            {
                _camHeight = new Vector3(0, y, 0);
            }
        }

        private bool HandRotate()
        {
            if (!RotateActive) return false;

            if (Input.touchCount == 2)
            {
                // Two touches more than 800 pixels apart are not taken as a rotate gesture, so
                // normal following continues.
                if (Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position) > 800) return false;
            }

            if (Input.touchCount == 2 || Input.GetKey(KeyCode.Q))
            {
                GetComponent<LevelCamRotate>().enabled = true;
                return true;
            }

            // This needs a LevelCamRotate component on the same object, which is enabled only
            // while two touches or the Q key are held.
            GetComponent<LevelCamRotate>().enabled = false;

            return false;
        }

        private void FixMapIcon()
        {
            if (TargetList.Count < 1) return;

            MapIcon.position = TargetList[TargetList.Count - 1].position;
            MapIcon.localEulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        }

        public void Move(bool soft = true)
        {
            FindAveragePosition();
            // Example: a camera at (0, 20, 0) whose ray hits the plane at (0, 0, 15) gives a shift
            // of (0, 0, 15). With targets averaging (10, 0, 10) and y = 20, the rig aims for (10,
            // 20, -5), so the viewed point lands on the average.
            _pos = m_DesiredPosition - FindShiftVector() + _camHeight;
            
            if(soft)
            {
                transform.position = Vector3.SmoothDamp(transform.position, _pos, ref m_MoveVelocity, m_DampTime);
                background.transform.position = Vector3.SmoothDamp(background.transform.position, m_DesiredPosition + new Vector3(0, 1, 0), ref m_MoveVelocity2, m_DampTime);
            }
            else
            {
                transform.position = Vector3.SmoothDamp(transform.position, _pos, ref m_MoveVelocity, 0.05f);
                background.transform.position = Vector3.SmoothDamp(background.transform.position, m_DesiredPosition + new Vector3(0, 1, 0), ref m_MoveVelocity2, 0.05f);
            }

            
            // Camera.main is Unity's MainCamera-tagged camera, which may differ from the static
            // main field; it is moved onto the rig each step.
            Camera.main.transform.position = transform.position;
        }

        private void Rotate()
        {
            if (TargetList.Count < 1) return;

            // Only the last target's joystick is checked. While it is enabled, the cursor is
            // placed from the stick; otherwise FindRequiredRotation may recompute camRot.
            JK = TargetList[TargetList.Count - 1].GetComponent<JoystickBehaviour>();

            if (JK != null)
            {
                if (JK.enabled)
                {
                    CheckJoystick();
                    FindJoystickRotation();
                }
                else
                {
                    FindRequiredRotation();
                }
            }
            else
            {
                FindRequiredRotation();
            }


            // Only yaw is kept, and the rig eases towards camRot over about m_DampRotate seconds,
            // taking the short way across 0/360.
            transform.eulerAngles = new Vector3(0, Mathf.SmoothDampAngle(transform.eulerAngles.y, camRot, 
                                         ref m_RotVelocity, m_DampRotate), 0);
        }

        private void Zoom()
        {
            // Zoom is held while more than one touch is down, so a two-finger gesture does not
            // also change the field of view.
            if (Input.touchCount > 1) return;

            FindRequiredSize();
            cam.fieldOfView = Mathf.SmoothDamp(cam.fieldOfView, size, ref m_ZoomSpeed, m_DampTime);
        }

        private void FindJoystickRotation()
        {
        }

        private void FindAveragePosition()
        {
            m_DesiredPosition = Vector3.zero;
            int count = 0;

            // Destroyed targets compare equal to null in Unity and are dropped here, so the later
            // index loops never meet them.
            TargetList.RemoveAll(item => item == null);

            for (int i = 0; i < TargetList.Count; i++)
            {
                m_DesiredPosition += TargetList[i].transform.position;
                count++;
            }

            if (count > 0)
            {
                m_DesiredPosition /= count;
            }
        }

        private Vector3 FindShiftVector()
        {
            // When the forward ray finds no CameraPlane within 100 units, the shift is zero and
            // the rig centres directly on the average.
            if(Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 100f, LayerMask.GetMask("CameraPlane")))
            {
                shiftVector = new Vector3(hit.point.x - cam.transform.position.x, 0, hit.point.z - cam.transform.position.z);
                CamLookingTo = hit.point;
            }
            else
            {
                shiftVector = Vector3.zero;
                CamLookingTo = Vector3.zero;
            }

            Debug.DrawRay(hit.point, -shiftVector, Color.green);

            return shiftVector;
        }

        private void FindRequiredSize()
        {
            // Таргет задается таким образом, чтобы его позиция в локальных координатах 
            // совпадала с позицией в мировых координатах.
            m_DesiredPosition.y = cam.transform.position.y;
            desiredLocalPos = cam.transform.InverseTransformPoint(m_DesiredPosition);

            // Изначально размер хода равен 0, чтобы камера не меняла размер 
            // если здесь нет целей.
            size = 0.0f;

            // Пройти по всем целям...
            for (int i = 0; i < TargetList.Count; i++)
            {
                // В локальных координатах цель получает вектор расстояния от таргета
                targetLocalPos = cam.transform.InverseTransformPoint(TargetList[i].position);

                // Конец этого вектора - это то, как далеко расстояние между приближением позиции камеры
                // и целью.
                desiredPosToTarget = targetLocalPos - desiredLocalPos;

                // Выбрать это локальное расстояние, если оно превышает текущий максимум
                // (для этого размера камеры).
                size = Mathf.Max(size, Mathf.Abs(desiredPosToTarget.y));
                size = Mathf.Max(size, Mathf.Abs(desiredPosToTarget.x) / cam.aspect);
            }

            // Although named size, the value becomes a field of view once the edge buffer is
            // added. For example, a largest local offset of 8 gives 33 before clamping, and an
            // empty list still gives 25.
            size += m_ScreenEdgeBuffer;
            size = Mathf.Clamp(size, GameConstant.CameraMinFov, GameConstant.CameraMaxFov);
        }

        private void FindRequiredRotation()
        {
            // This runs only for two or more targets and only after the cursor has moved; clearing
            // hasChanged makes each move count once.
            if (TargetList.Count > 1 && Cursor.hasChanged)
            {
                Cursor.hasChanged = false;

                posV = Cursor.position - m_DesiredPosition;

                // For two flat unit vectors, the y of the cross product lies between -1 and 1. It
                // is 0 when a missed raycast left shiftVector at zero, so the yaw does not change.
                angleDif = Vector3.Cross(posV.normalized, shiftVector.normalized).y;
                // For example, yaw 10 with angleDif 1 gives (10 - 90 + 360) % 360 = 280.
                camRot = (transform.eulerAngles.y - (90 * angleDif) + 360) % 360;
            }
        }

        public void Shake()
        {
            // The callback eases the camera back to its local origin over 1 s if DOTween still
            // reports a tween on it.
            cam.DOShakePosition(2, 3, 10, 90, true).OnComplete(delegate
            {
                if (DOTween.IsTweening(cam))
                    cam.transform.DOLocalMove(Vector3.zero, 1);
            });
        }
        
        public void LookTo(Transform target)
        {
            // Turns the rig opposite the target's yaw; for example, 270 gives 90. Rotate then
            // eases there unless a cursor move recomputes camRot.
            camRot = (target.transform.eulerAngles.y + 180) % 360;
        }

        private void CheckJoystick()
        {
            if (TargetList.Count < 2) return;

            // The cursor is placed 30 units from the joystick object along its look direction, and
            // is left alone with fewer than two targets.
            Cursor.position = (JK.transform.position + JK.LookVector.normalized * 30);
        }

        public void UpdateTarget()
        {
            dispatcher.Dispatch(LevelCameraMediator.LevelCameraEvent.RotatingCam);
        }
    }
}
