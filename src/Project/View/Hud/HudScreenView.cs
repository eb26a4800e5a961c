/*
 * Drives the in-game HUD. It forwards button presses, the Escape key and app focus or pause
 * changes as HudScreenEvent dispatches, runs a mission timer down to a TimeOut event, and turns
 * the compass with the level camera. Screen elements pop in and out through DOTween scale tweens
 * that end by deactivating them, and cinematic bars slide in and out. Skill buttons are
 * SkillCounter components picked from TrooperSkillImages by SkillType value, so UpdataSkillType
 * must choose the active one before OnClickTrooperSkill uses it.
 */
using Assets.Scripts.Core.View;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Hud
{
    public class HudScreenView : CoreView
    {
        public GameObject SlotBomb;
        public GameObject[] ScreenElements;
        public Image Hand;
        public Image Compass;
        public Button PauseButton;
        public Button SkipButton;
        public TextMeshProUGUI SlotBombText;
        public TextMeshProUGUI SlotMissileText;
        public Image SlotMissileImage;
        public TextMeshProUGUI Clock;
        public TextMeshProUGUI MedalCount;
        public QuestListItem QuestListItem;
        public Transform CharsParent;
        public RectTransform CinamaticTop;
        public RectTransform CinamaticBot;
        
        /// <summary>
        /// While true, Update subtracts frame time from Second each frame and redraws the clock;
        /// the timer switches itself off once TimeOut is sent.
        /// </summary>
        public bool TimerActive;
        public float Second;
        
        public Image SkillCountDown;         // ability için sayaç

        private int _currentMedalCount;
        public SkillType ActiveTrooperSkillType;
        public Image[] TrooperSkillImages;
        public int CurrentMedalCount
        {
            get => _currentMedalCount;
            set
            {
                // Values of 3 or more are dropped, leaving the field and label unchanged; setting
                // 2 shows "<sprite=6> 2/3".
                if (value >= 3) return;
                _currentMedalCount = value;
                MedalCount.text = "<sprite=6> " + _currentMedalCount + "/3";
            }
        }

        public float count;
        public float MessageTime = 9f;

        protected override void Start() 
        {
            base.Start();
            // The clock panel starts hidden, and a zero-length HideElements scales every element
            // to zero and deactivates it at once.
            Clock.transform.parent.gameObject.SetActive(false);
            HideElements(0f);
        }

        public void OnPauseClick()
        {
            DispatchDelayed(HudScreenEvent.Pause);
        }

        public void OnSkipClick()
        {
            DispatchDelayed(HudScreenEvent.Skip);
            // The skip button hides itself and the cinematic bars slide back out.
            SkipButton.gameObject.SetActive(false);
            QuitCinematicAnim();
        }

        public void OnMapClick()
        {
            DispatchDelayed(HudScreenEvent.Map);
        }

        public void ShowElements()
        {
            for (var index = 0; index < ScreenElements.Length; index++)
            {
                ScreenElements[index].SetActive(true);
                // Killing running tweens first stops a pending hide tween from finishing later and
                // deactivating the element through CloseIt.
                ScreenElements[index].transform.DOKill();
                // Each element grows back 0.15 s after the previous one, so index 3 starts at 0.45
                // s; SetUpdate(true) runs the pop-in on unscaled time, so it plays even while time
                // scale is zero.
                ScreenElements[index].transform.DOScale(Vector3.one, 0.7f).SetDelay(index * 0.15f).SetEase(Ease.OutBack).SetUpdate(true);
            }

            SkipButton.gameObject.SetActive(false);
        }

        public void HideElements(float time)
        {
            foreach (var child in ScreenElements)
            {
                // The element is activated so the shrink is visible; the tween lasts 30% of time
                // and CloseIt then deactivates it.
                child.SetActive(true);
                child.transform.DOKill();
                child.transform.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() => CloseIt(child));
            }
        }

        public void CloseIt(GameObject obj)
        {
            obj.SetActive(false);
        }

        [UsedImplicitly]
        void Update()
        {
            if(Input.GetKeyDown(KeyCode.Escape)) {
                DispatchDelayed(HudScreenEvent.Pause);
            }
            
            if (TimerActive)
            {
                Second -= Time.deltaTime;
                  
                // Below one second left, TimeOut is sent once and the timer stops; the clock is
                // still redrawn with the remaining value this frame.
                if (Second < 1)
                { 
                    dispatcher.Dispatch(HudScreenEvent.TimeOut);
                    TimerActive = false;
                }
                Clock.text = SecondsToMmSs(Second);
            }

            if (LevelCamera.main != null)
            {
                // The compass Z rotation follows the Y yaw of the camera's parent, so the needle
                // turns as that rig turns.
                Compass.rectTransform.localEulerAngles = new Vector3(0, 0, LevelCamera.main.transform.parent.eulerAngles.y);
            }
        }

        public void UpdateBombSlot(int count)
        {
            SlotBombText.text = count.ToString();
        }
        
        public void UpdateMissileSlot(int count)
        {
            SlotMissileText.text = count.ToString();
        }
        
        
        public void QuitCinematicAnim() //cutscene bittiğinde kapatılmalı
        {
           
            CinamaticTop.gameObject.SetActive(true);
            // The top bar moves to 150 and the bottom bar to -150 over one second;
            // EnterCinematicAnim brings both back to 0.
            CinamaticTop.DOAnchorPosY(150, 1f).SetEase(Ease.InOutQuad);
            CinamaticBot.gameObject.SetActive(true);
            CinamaticBot.DOAnchorPosY(-150, 1f).SetEase(Ease.InOutQuad);
        }

        public void EnterCinematicAnim()
        {
            CinamaticTop.gameObject.SetActive(true);
            CinamaticTop.DOAnchorPosY(0,1f).SetEase(Ease.InOutQuad);
            CinamaticBot.gameObject.SetActive(true);
            CinamaticBot.DOAnchorPosY(0,1f).SetEase(Ease.InOutQuad);
        }

        public void OnClickTrooperSkill() // hudscreenview butonu clickleyince
        {
            // GetHashCode on an enum returns its underlying value, so TrooperSkillImages must be
            // ordered by SkillType values.
            var skill = TrooperSkillImages[ActiveTrooperSkillType.GetHashCode()];
            var skillCounter = skill.gameObject.GetComponent<SkillCounter>();
            // The HUD Skill event goes out before SkillCounter.OnClick, so it is sent even when
            // that counter then refuses the click.
            dispatcher.Dispatch(HudScreenEvent.Skill, ActiveTrooperSkillType);
            skillCounter.OnClick();
        }
        
        public void HandAnim()
        {
            Hand.gameObject.SetActive(true);
            // After a 7 s delay the hand slides to (-700, 300) over 2 s, restarting three times,
            // then hides: about 13 s in all.
            Hand.rectTransform.DOAnchorPos(new Vector2(-700,300), 2).SetEase(Ease.InOutQuad).SetLoops(3, LoopType.Restart).OnComplete(() =>
            {
                Hand.gameObject.SetActive(false);
            }).SetDelay(7);
        }

        private string SecondsToMmSs(float seconds)
        {
            // Minutes wrap at 60 and fractions are floored: 125.4 gives "02:05".
            return string.Format("{0:00}:{1:00}", Mathf.Floor((seconds / 60) % 60), Mathf.Floor(seconds % 60));
        }


        [UsedImplicitly]
        private void OnApplicationFocus()
        {
            // Sends Pause whenever this is called, without checking whether focus was gained or
            // lost.
            DispatchDelayed(HudScreenEvent.Pause);
        }

        [UsedImplicitly]
        private void OnApplicationPause()
        {
            DispatchDelayed(HudScreenEvent.Pause);
            
        }
        public void UpdataSkillType(SkillType skillType)
        {
            // Every counter is hidden first so only the chosen skill button stays visible; the
            // index again relies on SkillType values.
            foreach (var skill in TrooperSkillImages)
            {
                var skillCounter = skill.gameObject.GetComponent<SkillCounter>();
                skillCounter.DeActivate();
            }
            ActiveTrooperSkillType = skillType;
            var selecSkill = TrooperSkillImages[skillType.GetHashCode()];
            var skilCouner = selecSkill.gameObject.GetComponent<SkillCounter>();
            skilCouner.Activate();
        }
    }
}
