/*
 * Drives the jump-kit HUD canvas: it turns button presses, joystick gestures, the Escape key and
 * application focus or pause into HudScreenJKEvent dispatches for its mediator, and exposes
 * methods the mediator calls to update text, bars and element visibility. Element show/hide and
 * cinematic bars are animated with DOTween; each frame the compass follows the level camera's yaw.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.View.Combo;
using Assets.Scripts.Core.View;
using Assets.Scripts.Project.Entity.Level;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.HudJK
{
    public class HudScreenJKView : CoreView
    {
        public GameObject[] ScreenElements;
        public Image Hand;
        public Image Compass;
        public Button PauseButton;
        public Button SkipButton;
        public TextMeshProUGUI SlotBombText;
        public TextMeshProUGUI Score;
        public QuestListItem QuestListItem;
        public Transform CharsParent;
        public bool TeamCreated { get; set; }

        public RectTransform CinamaticTop;
        public RectTransform CinamaticBot;

        /// <summary>
        /// Set to false by the mediator on StopTimer.
        /// </summary>
        public bool TimerActive;
        public float Second;
        public ComboUi ComboUi;

        /// <summary>
        /// Reused each frame; only z is written, as the compass rotation.
        /// </summary>
        private Vector3 cameraPos;
        public float MessageTime = 9f;
        private Vector3 MoveVector;
        private Vector3 LookVector;
        
        public GameObject JkMoveSign;
        public GameObject JkFireSign;
        public GameObject JkMoveBg;
        public GameObject JkFireBg;


        public ETCJoystick[] Joysticks;

        /// <summary>
        /// Turns every joystick on but leaves it not visible.
        /// </summary>
        public void ActiveJoystick()
        {
            foreach (var j in Joysticks)
            {
                j.activated = true;
                j.visible = false;
            }


        }


        protected override void Start()
        {
            base.Start();
            // With time 0 the shrink tween has zero duration and its completion deactivates each
            // element.
            HideElements(0f);
            cameraPos = Vector3.zero;
            JkMoveSign.SetActive(false);
            JkFireSign.SetActive(false);
        }

        public void OnFireStart()
        {
            // Pressing fire swaps the fire hint for its background; OnFireEnd swaps them back. The
            // move pair works the same way.
            DispatchDelayed(HudScreenJKEvent.JoystickFireStart);
            JkFireSign.SetActive(false);
            JkFireBg.SetActive(true);
        }

        public void OnFireEnd()
        {
            JkFireBg.SetActive(false);
            JkFireSign.SetActive(true);
        }

        public void OnMoveStart()
        {
            JkMoveSign.SetActive(false);
            JkMoveBg.SetActive(true);
        }

        public void OnMoveEnd()
        {
            JkMoveBg.SetActive(false);
            JkMoveSign.SetActive(true);
        }


        public void OnPauseClick()
        {
            DispatchDelayed(HudScreenJKEvent.Pause);
        }

        public void OnSkipClick()
        {
            DispatchDelayed(HudScreenJKEvent.Skip);
            SkipButton.gameObject.SetActive(false);
            QuitCinematicAnim();
        }

        public void OnMapClick()
        {
            DispatchDelayed(HudScreenJKEvent.Map);
        }

        public void OnThrowGranadeStart()
        {
            DispatchDelayed(HudScreenJKEvent.ThrowGranadeStart);
        }

        public void OnThrowGranadeEnd()
        {
            DispatchDelayed(HudScreenJKEvent.ThrowGranadeEnd);
        }

        public void ShowElements()
        {
            // Each element pops in after i*0.15 s, so the fourth starts at 0.45 s. SetUpdate(true)
            // runs the tween on unscaled time, so it plays even while Time.timeScale is 0.
            for (int i = 0; i < ScreenElements.Length; i++)
            {
                ScreenElements[i].SetActive(true);
                ScreenElements[i].transform.DOKill();
                ScreenElements[i].transform.DOScale(Vector3.one, 0.7f).SetDelay(i * 0.15f).SetEase(Ease.OutBack)
                    .SetUpdate(true);
            }

            SkipButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Elements are activated first so the shrink is visible, then deactivated when it
        /// completes. Shrink lasts time*0.3 s, so HideElements(1) takes 0.3 s.
        /// </summary>
        public void HideElements(float time)
        {
            foreach (var child in ScreenElements)
            {
                child.SetActive(true);
                // Killing running tweens stops a pending show from fighting this shrink.
                child.transform.DOKill();
                child.transform.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    CloseIt(child);
                });
            }
        }

        public void CloseIt(GameObject obj)
        {
            obj.SetActive(false);
        }

        [UsedImplicitly]
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                DispatchDelayed(HudScreenJKEvent.Pause);
            }

            if (LevelCamera.main == null) return;
            // Compass z rotation copies the yaw of the camera's parent transform.
            cameraPos.z = LevelCamera.main.transform.parent.eulerAngles.y;
            Compass.rectTransform.localEulerAngles = cameraPos;
        }

        public void UpdateBombSlot(int count)
        {
            SlotBombText.text = count.ToString();
        }

        public void UpdateScore(int value)
        {
            Score.text = value.ToString();
        }

        public void QuitCinematicAnim()
        {
            CinamaticTop.gameObject.SetActive(true);
            // Top bar moves to y 150 and bottom to y -150 over one second; EnterCinematicAnim
            // brings both back to 0.
            CinamaticTop.DOAnchorPosY(150, 1, false).SetEase(Ease.InOutQuad);
            CinamaticBot.gameObject.SetActive(true);
            CinamaticBot.DOAnchorPosY(-150, 1, false).SetEase(Ease.InOutQuad);
        }

        public void EnterCinematicAnim()
        {
            CinamaticTop.gameObject.SetActive(true);
            CinamaticTop.DOAnchorPosY(0, 1, false).SetEase(Ease.InOutQuad);
            CinamaticBot.gameObject.SetActive(true);
            CinamaticBot.DOAnchorPosY(0, 1, false).SetEase(Ease.InOutQuad);
        }


        /// <summary>
        /// After a 7 s delay the hand moves to (-700, 300) over 2 s, restarts three times, and is
        /// hidden when the loops finish, about 13 s after the call.
        /// </summary>
        public void HandAnim()
        {
            Hand.gameObject.SetActive(true);
            Hand.rectTransform.DOAnchorPos(new Vector2(-700, 300), 2, false).SetEase(Ease.InOutQuad)
                .SetLoops(3, LoopType.Restart)
                .OnComplete(() => { Hand.gameObject.SetActive(false); }).SetDelay(7);
        }

        /// <summary>
        /// Formats as mm:ss with minutes wrapping at 60: 125 s gives "02:05", 3725 s also gives
        /// "02:05".
        /// </summary>
        private string SecondsToMmSs(float seconds)
        {
            return string.Format("{0:00}:{1:00}", Mathf.Floor((seconds / 60) % 60), Mathf.Floor(seconds % 60));
        }

        [UsedImplicitly]
        private void OnApplicationFocus()
        {
            DispatchDelayed(HudScreenJKEvent.Pause);
        }

        [UsedImplicitly]
        private void OnApplicationPause()
        {
            DispatchDelayed(HudScreenJKEvent.Pause);
        }
    }
}
