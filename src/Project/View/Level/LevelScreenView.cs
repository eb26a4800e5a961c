/*
 * Displays the mission map as a file with pages. It shows the mission title, a star-lock line,
 * level buttons placed at their slot indices in Container, an intro flag for the first mission, an
 * infinite-level marker and extra screen elements, all brought in with DOTween bounce tweens.
 * HideAll scales these back to zero and deactivates each one through CloseIt. User input is turned
 * into Abort, EffectSound, Next and Previous events on the view's dispatcher for the mediator to
 * handle. OnUpdateMap sets blocked and the Opening coroutine clears it, so paging waits out each
 * transition.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.Utils;
using DG.Tweening;
using JetBrains.Annotations;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
namespace Assets.Scripts.Project.View.Level
{
    public class LevelScreenView : ModelView
    {

        public Transform introFlag;
        public Transform InfiniteLevel;

        public Transform Container;

        public GameObject File;
        public GameObject Page;
        public GameObject Page2;
        public GameObject StickerL;
        public GameObject StickerR;
        public GameObject ComingSoonText;

        public TextMeshProUGUI FileName;
        public TextMeshProUGUI FileStars;

        public TextMeshProUGUI ObjectiveTitle;
        public TextMeshProUGUI ObjectiveList;

        public TextMeshProUGUI Paging;

        /// <summary>
        /// Shown after the level buttons in Opening; hidden by HideAll unless onlyMarkers is set.
        /// </summary>
        public GameObject[] ScreenElements;

        /// <summary>
        /// Starts false and is set by CloseIt, so Escape only works once at least one hide tween
        /// has completed.
        /// </summary>
        public bool EscapeIsActive;

        public bool blocked;

        public List<int> ActiveInfiniteLevelIndexList;

        protected override void Start()
        {
            base.Start();
            // A zero-length hide clears everything and moves the panels off-screen, so the screen
            // starts empty.
            HideAll(0);
        }

        public void OnAbortClick()
        {

            dispatcher.Dispatch(LevelScreenEvent.EffectSound, "button");
            dispatcher.Dispatch(LevelScreenEvent.Abort);
        }

        [UsedImplicitly]
        private void Update()
        {

            if (Input.GetKeyDown(KeyCode.Escape) && EscapeIsActive)
            {
                OnAbortClick();
            }
        }



        /// <summary>
        /// HideAll(1, true) scales out the markers, buttons and coming-soon text over 0.3 seconds
        /// and leaves the screen elements and panels in place. The title format gets a separator,
        /// the mission index and the mission count plus one, matching the extra page that
        /// ComingSoon numbers count + 1. For a locked mission, a space is used as the separator, a
        /// lock sprite is appended and the objectives and paging are cleared.
        /// </summary>
        public void OnUpdateMap(MissionVo selectedMission, int totalMissionCount, int currentStarCount, int unlockStarCount)
        {
            blocked = true;
            HideAll(1, true);

            var fileTitle = model.GetText("MapFileTitle");
            if( currentStarCount < unlockStarCount)
            {
                fileTitle = string.Format(fileTitle, " ", selectedMission.MetaIndex, totalMissionCount +1);
                FileName.text = fileTitle + "<br><sprite name=lock>";
                ObjectiveList.text = string.Empty;                
                Paging.text = string.Empty;
            }
            else
            {
                fileTitle = string.Format(fileTitle, "\n", selectedMission.MetaIndex, totalMissionCount + 1);
                FileName.text = fileTitle;
            }

            var fileStars = model.GetText("FileLock");
            if( currentStarCount < unlockStarCount)
                fileStars = string.Format(fileStars, currentStarCount, unlockStarCount);
            else
                fileStars = string.Empty;

            FileStars.text = fileStars;
            ObjectiveTitle.text = model.GetText("Objectives");

            // The 0.3 second wait equals the length of the hide tweens above, so new content
            // scales in only after the old content has scaled out.
            StartCoroutine(Opening(selectedMission, 0.3f));
        }

        /// <summary>
        /// Scales out the level buttons and both markers over 0.3 seconds and titles the page count
        /// + 1 of count + 1, so 5 missions give page 6 of 6. The coming-soon text bounces in after
        /// a 0.3 second delay. This method does not touch blocked.
        /// </summary>
        public void ComingSoon(int totalMissionCount)
        {

            FileStars.text = string.Empty;
            ObjectiveList.text = string.Empty;
            Paging.text = string.Empty;
            foreach (Transform child in Container)
            {

                child.DOKill();                
                child.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    CloseIt(child.gameObject);
                });

            }
            introFlag.DOKill();
            introFlag.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                CloseIt(introFlag.gameObject);
            });

            InfiniteLevel.DOKill();
            InfiniteLevel.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                CloseIt(InfiniteLevel.gameObject);
            });

            var fileTitle = model.GetText("MapFileTitle");
            fileTitle = string.Format(fileTitle, "\n", totalMissionCount + 1, totalMissionCount + 1);
            FileName.text = fileTitle;

            // Read before the object is activated below, so the inactive text is included.
            ComingSoonText.GetComponentInChildren<TextMeshProUGUI>(true).text = model.GetText("ComingSoon");
            ComingSoonText.transform.DOKill();
            ComingSoonText.SetActive(true);
            ComingSoonText.transform.DOScale(Vector3.one * 1, 0.7f).SetDelay(0.3f).SetEase(Ease.OutBounce);
        }

        IEnumerator Opening(MissionVo selectedMission, float w8)
        {

            // Clears the static selected button before the new mission's buttons are shown.
            LevelButtonMediator.SelectedButton = null;

            yield return new WaitForSeconds(w8);
            blocked = false;

            if (selectedMission.MetaIndex == 1)
            {
                introFlag.DOKill();
                introFlag.gameObject.SetActive(true);
                introFlag.DOScale(Vector3.one * 1.3f, 0.7f).SetEase(Ease.OutBounce);
            }

            if (ActiveInfiniteLevelIndexList.Contains(selectedMission.MetaIndex))
            {
                InfiniteLevel.DOKill();
                InfiniteLevel.gameObject.SetActive(true);
                InfiniteLevel.DOScale(Vector3.one * 1.3f, 0.7f).SetEase(Ease.OutBounce);
            }

            var locked = false;
            for (int i = 0; i < selectedMission.Levels.Count; i++)
            {

                // Each level's SlotIndex picks which Container child is used, so slots must be
                // within Container's child count. Setting Id makes the button dispatch its Update
                // event.
                var child = Container.GetChild(selectedMission.Levels[i].SlotIndex);
                var levelButtonView = child.GetComponent<LevelButtonView>();
                levelButtonView.Id = selectedMission.Levels[i].Id;
                child.gameObject.SetActive(true);
                
                child.DOKill();
                // Buttons bounce in one after another, 0.15 seconds apart.
                child.DOScale(Vector3.one * 1.3f, 0.7f).SetDelay(i * 0.15f).SetEase(Ease.OutBounce);

                locked = levelButtonView.Locked;
            }

            var infinLevBtnView = InfiniteLevel.GetComponent<InfiniteLevelButtonView>();
            // The infinite-level button gets the mission's index even when its marker stays
            // hidden.
            infinLevBtnView.Id = selectedMission.MetaIndex;

            for (int i = 0; i < ScreenElements.Length; i++)
            {

                ScreenElements[i].SetActive(true);

                ScreenElements[i].transform.DOKill();
                // The delays continue after the level buttons. With 3 levels, element 0 starts at
                // 0.45 seconds and element 1 at 0.6 seconds.
                ScreenElements[i].transform.DOScale(Vector3.one, 0.7f).SetDelay((i + selectedMission.Levels.Count) * 0.15f).SetEase(Ease.OutBounce);

            }

            // Slides the file and both pages to their on-screen positions. HideAll moves them back
            // out to plus or minus 550.
            File.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-100, -140), 0.7f).SetDelay(0);
            Page.GetComponent<RectTransform>().DOAnchorPos(new Vector2(90, -150), 0.7f).SetDelay(0.2f);
            Page2.GetComponent<RectTransform>().DOAnchorPos(new Vector2(100, -175), 0.7f).SetDelay(0.1f);

            blocked = false;
        }

        /// <summary>
        /// Tween length is time times 0.3, so 1 gives 0.3 seconds and 0 hides at once. Each DOKill
        /// stops any running show tween so it does not fight the hide. Every completed hide calls
        /// CloseIt.
        /// </summary>
        public void HideAll(float time, bool onlyMarkers = false)
        {

            introFlag.DOKill();
            introFlag.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                CloseIt(introFlag.gameObject);
            });

            InfiniteLevel.DOKill();
            InfiniteLevel.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                CloseIt(InfiniteLevel.gameObject);
            });

            foreach (Transform child in Container)
            {

                child.DOKill();                
                child.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    CloseIt(child.gameObject);
                });

            }

            ComingSoonText.transform.DOKill();
            ComingSoonText.transform.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                CloseIt(ComingSoonText);
            });

            // With onlyMarkers set, the screen elements and the file and page panels stay where
            // they are.
            if (onlyMarkers) return;

            foreach (var elmnt in ScreenElements)
            {

                elmnt.transform.DOKill();
                elmnt.transform.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    CloseIt(elmnt);
                });
            }

            // The panel slides always take 0.3 seconds, whatever time is passed.
            File.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-550, -140), 0.3f);
            Page.GetComponent<RectTransform>().DOAnchorPos(new Vector2(550, -150), 0.3f);
            Page2.GetComponent<RectTransform>().DOAnchorPos(new Vector2(550, -175), 0.3f);
        }

        public void CloseIt(GameObject obj)
        {

            // Each hidden object also enables Escape.
            obj.SetActive(false);
            EscapeIsActive = true;
        }

        private void OnSwipe(SwipeAction swipeAction)
        {

            // A left swipe moves to the next mission and a right swipe to the previous one.
            if (swipeAction.direction == SwipeDirection.Left)
            {

                dispatcher.Dispatch(LevelScreenEvent.Next);
            }
            else if (swipeAction.direction == SwipeDirection.Right)
            {

                dispatcher.Dispatch(LevelScreenEvent.Previous);
            }
        }

        public void NextMission()
        {
            dispatcher.Dispatch(LevelScreenEvent.Next);
        }

        public void PreviousMission()
        {
            dispatcher.Dispatch(LevelScreenEvent.Previous);
        }

        public void SetPaging(string no)
        {
            // Level 7 is shown as "-7-".
            Paging.text = "-" + no + "-";
        }

        public void FillObjectives(QuestVo[] quests)
        {
            ObjectiveList.text = string.Empty;
            // Prints quests by MetaOrder from 1 up to the quest count. For orders 2 and 1, order 1
            // is printed first. Quests whose order falls outside that range are left out, and
            // quests sharing an order are all printed.
            for (int i = 1; i <= quests.Length; i++)
            {

                foreach (var quest in quests)
                {

                    if (quest.MetaOrder == i)
                    {
                        var text = model.GetText(quest.MetaKey);
                        ObjectiveList.text += "- " + text + "<br>";
                    }
                }
            }
        }
    }
}
