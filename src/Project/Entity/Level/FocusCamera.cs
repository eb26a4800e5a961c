/*
 * Runs camera cut-scenes made from an array of QuestDialog entries. Dialog handles one entry at a
 * time. DialogCoroutine moves the camera to face that entry's FocusTarget, shows its text bubble
 * for FocusDuration seconds and then calls Dialog with the next index. Once the index passes the
 * last entry, the camera returns to its rig and LevelCamera is switched back on. FixCam then sends
 * ActiveInput one second later. An entry with a negative duration ends the sequence on its own
 * shot.
 */
using System.Collections;
using Assets.Scripts.Project.Manager.Quest;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using DG.Tweening;

namespace Assets.Scripts.Project.Entity.Level
{
    public class FocusCamera : EventView
    {
        private Transform FocusTarget;

        private bool _inFocus;
        private Vector3 _focusCam;
        private LevelCamera _lvlCam;
        private Camera _cam;
        private float _animTime;
        private Vector3 _focusDirection;
        private bool _staticCam;


        protected override void Start()
        {
            base.Start();
            _lvlCam = GetComponent<LevelCamera>();
            _cam = _lvlCam.cam;
            _focusCam = new Vector3();
        }

        [UsedImplicitly]
        void FixedUpdate()
        {
            if (_inFocus)
                return;
        }

        public void Dialog(QuestDialog[] QD, int no = 0)
        {
            _staticCam = false;
            // This branch ends the sequence. It is reached after the last entry, or straight away
            // for an empty array.
            if (no == QD.Length)
            {
                _cam.transform.DOKill();
                _cam.transform.localPosition = Vector3.zero;
                _inFocus = false;
                _lvlCam.enabled = true;
                // The camera is reset again after a second to clear any tween that was still
                // running, and only then is input re-enabled.
                StartCoroutine(FixCam());

                return;
            }

            if (QD[no].FocusDuration < 0)
            {
                // The entry is changed in place: its negative duration becomes 3, and _staticCam
                // makes the coroutine stop after this shot.
                _staticCam = true;
                QD[no].FocusDuration = 3;
            }
            StartCoroutine(DialogCoroutine(QD, no));
        }

        IEnumerator FixCam()
        {
            yield return new WaitForSeconds(1);
            _cam.transform.DOKill();
            _cam.transform.localPosition = Vector3.zero;
            dispatcher.Dispatch(FocusCameraEvent.ActiveInput);
        }

        IEnumerator DialogCoroutine(QuestDialog[] QD, int no = 0)
        {
            FocusTarget = QD[no].FocusTarget;
            // With no target, or with FreezeCam set, the camera stays where it is and _animTime is
            // zero, so only the bubble and the wait happen.
            if (FocusTarget == null || QD[no].FreezeCam)
            {
                _animTime = 0f;
            }
            else
            {
                _inFocus = true;
                _lvlCam.enabled = false;

                // The camera goes 12 units in front of the target and 7 units up. It looks toward
                // a point 7 units behind the target, which frames the target from the front and
                // above.
                _focusCam = FocusTarget.position + FocusTarget.forward * 12f;
                _focusCam += new Vector3(0, 7, 0);
                _focusDirection = FocusTarget.position - FocusTarget.forward * 7f - _focusCam;

                // The travel time grows with distance. A camera 50 units away takes 50 / 100 + 0.5
                // = 1 second, and a CutTransition makes the move instant.
                _animTime = Vector3.Distance(_focusCam, _cam.transform.position) / 100f + 0.5f;
                if (QD[no].CutTransition)
                {
                    _animTime = 0f;
                }

                // Killing the running tweens first keeps an earlier move or look from fighting
                // this one.
                _cam.transform.DOKill();
                _cam.transform.DOLookAt(_cam.transform.position + _focusDirection, _animTime).SetEase(Ease.InOutQuad);
                _cam.transform.DOMove(_focusCam, _animTime).SetEase(Ease.InOutQuad);
            }

            yield return new WaitForSeconds(_animTime);


            // The bubble is drawn at 2.5 times scale when the camera has not moved in close, and
            // at normal size when the camera is focused near the target.
            if (QD[no].DialogKey != string.Empty && FocusTarget != null)
            {
                if(!_inFocus)
                    Bubble.Get(FocusTarget, QD[no].DialogKey, QD[no].FocusDuration, 2.5f);
                else
                    Bubble.Get(FocusTarget, QD[no].DialogKey, QD[no].FocusDuration, 1f);
            }
            
            yield return new WaitForSeconds(QD[no].FocusDuration);

            // For a static shot the sequence stops here. The camera stays focused, and neither
            // LevelCamera nor input is turned back on.
            if (_staticCam)
            {
                yield break;
            }

            no++;
            if (no == QD.Length)
            {
                // After the last entry, the camera moves back to its rig's local origin and
                // 45-degree tilt, timed by the same distance rule. It waits 0.2 seconds longer,
                // and then Dialog runs the end branch.
                _animTime = Vector3.Distance(Vector3.zero, _cam.transform.localPosition) / 100f + 0.5f;
                _cam.transform.DOKill();
                _cam.transform.DOLocalMove(Vector3.zero, _animTime).SetEase(Ease.InOutQuad);
                _cam.transform.DOLocalRotate(new Vector3(45, 0, 0), _animTime).SetEase(Ease.InOutQuad);
                yield return new WaitForSeconds(_animTime + 0.2f);
            }

            Dialog(QD, no);
        }
    }
}
