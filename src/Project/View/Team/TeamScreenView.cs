/*
 * Drives the animated team-selection screen. On entry its elements snap to zero scale and then pop
 * in one after another. The back button or Escape shrinks them and sends the lobby camera back to
 * the map. Button clicks become TeamScreenEvent dispatches that the mediator handles. The view
 * also places a three-button hover menu at a screen point, shows the mission cost, and fills the
 * leaderboard rows and the player's own score row.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.View;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.View.TopScore;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Project.View.Team
{
    public class TeamScreenView : ModelView
    {
        public TextMeshProUGUI TotalCostLabel;
        public SpeechBubble Bubble;
        public RectTransform Hover;
        public RectTransform TopScoreContain;
        public ToplistItemData UserScoreData;
        public GameObject[] ScreenElements;
        public TextMeshProUGUI SubLine;
        public GameObject PlayeMe;
        /// <summary>
        /// Set to true only when Opening finishes its wait, so Escape is ignored during the first
        /// 0.3 s of entry.
        /// </summary>
        public bool EscapeIsActive = false;

        protected override void Start()
        {
            base.Start();
            // Every leaderboard row and the player's own row stay hidden until top-list data fills
            // them.
            foreach (Transform item in TopScoreContain)
            {
                item.gameObject.SetActive(false);
            }
            PlayeMe.SetActive(false);
        }

        /// <summary>
        /// This setter is write-only. A value of 0 empties the label; any other value, such as 5,
        /// is formatted into the localized MissionCost text.
        /// </summary>
        public int TotalCost
        {
            set
            {
                if (value == 0)
                {
                    // hide take mission cost label
                    TotalCostLabel.text = string.Empty;
                }
                else
                {
                    // show take mission cost label
                    TotalCostLabel.text = model.GetText("MissionCost", new object[] { value });
                }
            }
        }

        public void OnStartGameClick()
        {
            dispatcher.Dispatch(TeamScreenEvent.StartMission);
        }

        public void OnSellectTrooperClick()
        {
            dispatcher.Dispatch(TeamScreenEvent.SellectTrooper);
        }
   
        public void OnBackClick()
        {
            
            // Uses the default time of 1, so the animated branch of Hide runs. LobbyCamera may be
            // null, in which case only the hide happens.
            Hide();
            
            if (model.LobbyCamera != null)
            {
                model.LobbyCamera.GoToMap();
            }
        }

        [UsedImplicitly]
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && EscapeIsActive)
            {
                OnBackClick();
            }
        }

        public void OnEnter(float delay = 1)
        {
            // The delay only selects between Hide's branches: anything under 0.1 snaps elements to
            // zero at once, and anything else shrinks them with animation.
            Hide(delay);
            CloseHover(0);
            StartCoroutine(Opening(0.3f));
        }

        /// <summary>
        /// Waits w8 seconds, then scales each element to full size over 0.7 s, with element i
        /// starting i × 0.15 s later (the third starts 0.3 s after the first). DOKill first stops
        /// any shrink tween still running on that element.
        /// </summary>
        IEnumerator<WaitForSeconds> Opening(float w8)
        {
            yield return new WaitForSeconds(w8);
            Bubble.Open();

            for (int i = 0; i < ScreenElements.Length; i++)
            {
                ScreenElements[i].transform.DOKill();
                ScreenElements[i].transform.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack).SetDelay(i * 0.15f);
            }
           
            EscapeIsActive = true;
        }

        public void Hide(float time = 1)
        {
            // With a near-zero time, the bubble, every screen element and every hover child are
            // set to zero scale at once. Hover children are not deactivated here, unlike in
            // CloseHover.
            if (Mathf.Abs(time) < 0.1f)
            {
                Bubble.transform.localScale = Vector3.zero;
                for (int i = 0; i < ScreenElements.Length; i++)
                {
                    ScreenElements[i].transform.localScale = Vector3.zero;
                }

                foreach (Transform child in Hover)
                {
                    child.localScale = Vector3.zero;
                }

                return;
            }

            Bubble.Close();
            CloseHover();
            for (int i = 0; i < ScreenElements.Length; i++)
            {
                ScreenElements[i].transform.DOKill();
                ScreenElements[i].transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
            }
        }
        public void OnInfoClick()
        {
            dispatcher.Dispatch(TeamScreenEvent.Info);
        }

        public void OnEjectClick()
        {
            dispatcher.Dispatch(TeamScreenEvent.Disband);
        }

        /// <summary>
        /// Every hover child goes through the hide path of ToggleButton, which deactivates it once
        /// its 0.3 s shrink completes.
        /// </summary>
        public void CloseHover(float time = 1)
        {
            for (int i = 0; i < Hover.childCount; i++)
            {
                ToggleButton(i, false);
            }
        }

        public void OpenHover(Vector3 pos, bool hideButtons, bool showChangeButton, float time = 1)
        {
            // Converts a screen point to canvas units for a 1080-pixel-tall reference, with x
            // measured from the horizontal centre. On 1920×1080, (1200, 300) becomes (240, 300);
            // on 3840×2160, (2400, 600) also becomes (240, 300).
            pos.x -= Screen.width * 0.5f;
            pos /= Screen.height / 1080f;
            Hover.localPosition = pos;

            // Needs at least three hover children: children 0 and 2 follow hideButtons, and child
            // 1 follows showChangeButton.
            ToggleButton(0, !hideButtons);
            ToggleButton(2, !hideButtons);  
            ToggleButton(1, showChangeButton);
        }

        private void ToggleButton(int index, bool show)
        {
            // Killing the tween without completing it keeps a pending hide's OnComplete from
            // deactivating a button that is now being shown again.
            Hover.GetChild(index).DOKill();
            if (show)
            {
                Hover.GetChild(index).gameObject.SetActive(true);
                // The delay is index × 0.15 s, so child 2 starts 0.3 s after child 0.
                Hover.GetChild(index).DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack).SetDelay(index * 0.15f);
            }
            else
            {
                Hover.GetChild(index).transform.DOKill();
                Hover.GetChild(index).transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() => OnButtonHideComplete(index));
            }
        }

        void OnButtonHideComplete(int index)
        {
            Hover.GetChild(index).gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows only children 0 and 2, leaving child 1 as it is.
        /// </summary>
        public void ShowHoverButtons()
        {
            ToggleButton(0, true);
            ToggleButton(2, true);
        }
        public void CloseTopList()
        {
            TopScoreContain.transform.parent.gameObject.SetActive(false);
        }
        public void UpdateList(List<TopListVo> topListVos, int index, TopListVo userScoreVo)
        {
            // The index is the level id passed in by the mediator and appears after the localized
            // "File" text.
            SubLine.text = localizationService.GetText("File") + " " + index;
            SetTopListItemsData(topListVos);
            SetUserScoreData(userScoreVo);
        }

        public void SetUserScoreData(TopListVo vo)
        {
            // An empty name shows the localized NoName text, and an order or score below 1 shows
            // "-". The player's row becomes visible only once it has been filled here.
            UserScoreData.UserName.text = string.IsNullOrEmpty(vo.DisplayName) ? localizationService.GetText("NoName") : vo.DisplayName;
            UserScoreData.UserOrder.text = vo.MetaOrder < 1 ? "-" : vo.MetaOrder.ToString();
            UserScoreData.UserScore.text = vo.Score < 1 ? "-" : vo.Score.ToString();
            PlayeMe.SetActive(true);
        }

        public void SetTopListItemsData(List<TopListVo> topListVos)
        {
            // All rows are hidden first, so rows left over from a longer earlier list do not stay
            // visible. Each entry needs its own child under TopScoreContain with a TopListItemView
            // component, or GetChild or the component lookup fails.
            foreach (Transform item in TopScoreContain.transform)
            {
                item.gameObject.SetActive(false);
            }
            for (int i = 0; i < topListVos.Count; i++)
            {
                Transform item = TopScoreContain.GetChild(i);
                item.gameObject.SetActive(true);
                var itemData = item.GetComponent<TopListItemView>().ToplistItemData;
                itemData.UserOrder.text = topListVos[i].MetaOrder < 1 ? "-" : topListVos[i].MetaOrder.ToString();
                itemData.UserName.text = string.IsNullOrEmpty(topListVos[i].DisplayName) ? localizationService.GetText("NoName") : topListVos[i].DisplayName;
                itemData.UserScore.text = topListVos[i].Score < 1 ? "-" : topListVos[i].Score.ToString();
            }
        }
    }
}
