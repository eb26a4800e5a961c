/*
 * Plays the results sequence at the end of an infinite-mode run. The first InternalStart call
 * hides the rewards, buttons, top list and leaderboard rows. The next call scales in the score
 * wings, starts them hovering and runs the OpenNode coroutine, which reveals each reward entry in
 * turn, counts its points up and adds them to the main score. When the last entry is done,
 * BringTopList fills the leaderboard from FinishVo, slides the panels apart and scales in the
 * buttons. Every tween uses SetUpdate(true) and every wait is real-time, so the sequence still
 * runs while game time is scaled or paused.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.View.Combo;
using Assets.Scripts.Project.View.TopScore;
using Newtonsoft.Json;
using Project.View.InfiniteFinish;
using TMPro;
using UnityEngine;
using Object = System.Object;

namespace Assets.Scripts.Project.View.InfiniteFinish
{
    public class InfiniteFinishScreenView : ModelView
    {
        public TextMeshProUGUI MainScoreLabel;
        public RectTransform ScoreWings;
        public RectTransform Shadow;
        public RectTransform Rewards;
        public RectTransform TopList;
        public RectTransform ListShadow;
        public RectTransform Confirm;
        public RectTransform Restart;
        public RectTransform TopScoreContainer;

        public InfiniteLevelFinishResponseVo FinishVo;

        /// <summary>
        /// Running total shown in MainScoreLabel; each reward category counts the label from this
        /// value to this value plus its points, then adds them here.
        /// </summary>
        private int _totalMainScore;
        /// <summary>
        /// Multiplier for most durations and delays; OnSkip sets it to 0 so that tweens and waits
        /// created afterwards finish at once.
        /// </summary>
        private float _animTime = 1f;
        /// <summary>
        /// Length of each points count-up and of the pause that may follow it in OpenNode; OnSkip
        /// also sets it to zero.
        /// </summary>
        private float _timeNode = 1.5f;
        /// <summary>
        /// False until the first InternalStart call has hidden everything; the next call plays the
        /// sequence instead.
        /// </summary>
        private bool _isLoaded;

        public ToplistItemData UserScoreData;
        public TextMeshProUGUI SubLine;

        protected override void Start()
        {
            base.Start();

            // Start and Init both come here, and whichever runs second plays the sequence; that
            // sequence reads FinishVo, so Init must have run by then.
            InternalStart();
        }

        public void OnSkip()
        {
            // Only tweens and waits created after this call are shortened; ones already running
            // keep their durations, while OpenNode's later waits, worked out at each step, drop to
            // zero.
            _animTime = 0;
            _timeNode = 0;
        }

        public void Init(InfiniteLevelFinishResponseVo finishVo)
        {
            FinishVo = new InfiniteLevelFinishResponseVo();
            FinishVo = finishVo;
            InternalStart();
        }

        private void InternalStart()
        {
            // With _animTime 1, the wings scale in from 1 s and start hovering at 2 s, and
            // OpenNode waits 2 × 1 × 1 = 2 s before the rewards appear, because it multiplies its
            // argument by _animTime again.
            if (_isLoaded)
            {
                SetWings(_animTime);
                FlyWings(_animTime * 2f);
                StartCoroutine(OpenNode(_animTime * 2));
            }
            else
            {
                HideRewards();

                // Zero-duration scale tweens collapse the buttons and top list at once;
                // BringTopList and SetConfirmEnable later scale them back to 1.
                Confirm.DOScale(0, 0).SetUpdate(true);
                Restart.DOScale(0, 0).SetUpdate(true);

                TopList.DOScale(0, 0).SetUpdate(true);
                ListShadow.DOScale(0, 0).SetUpdate(true);

                // Leaderboard rows stay hidden until SetTopListItemsData activates one row per
                // entry.
                foreach (Transform child in TopScoreContainer.transform)
                {
                    child.gameObject.SetActive(false);
                }

                _isLoaded = true;
            }
        }

        private void SetWings(float time)
        {
            // Reset to zero so the OutBack tween grows from nothing; with _animTime 1 it takes 0.8
            // s after the given delay, while the wings also move down to Y -110.
            ScoreWings.transform.localScale = Vector3.zero;

            var t1 = 0.8f*_animTime;
            ScoreWings.DOScale(1, t1).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
            ScoreWings.DOAnchorPosY(-110, t1).SetDelay(time).SetUpdate(true);

            Shadow.transform.localScale = Vector3.zero;
            Shadow.DOScale(1, t1).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
        }

        public void SetTopListItemsData(List<TopListVo> topListVos)
        {
            // Sorts the caller's list in place, highest Score first, because the comparison is
            // reversed.
            topListVos.Sort((vo, listVo) => listVo.Score.CompareTo(vo.Score));

            foreach (Transform child in TopScoreContainer.transform)
            {
                child.gameObject.SetActive(false);
            }

            // Row i shows the i-th entry, so the container needs at least as many children as
            // there are entries, or GetChild throws; rows beyond the count stay hidden.
            for (var i = 0; i < topListVos.Count; i++)
            {
                var vo = topListVos[i];

                var child = TopScoreContainer.GetChild(i);
                child.gameObject.SetActive(true);

                var vos = child.GetComponent<TopListItemView>().ToplistItemData;

                // An order or score below 1 (zero or negative) shows as a dash, and an empty name
                // falls back to the localized NoName text.
                vos.UserOrder.text = vo.MetaOrder < 1 ? "-" : vo.MetaOrder.ToString();
                vos.UserName.text = string.IsNullOrEmpty(vo.DisplayName) ? localizationService.GetText("NoName") : vo.DisplayName;
                vos.UserScore.text = vo.Score < 1 ? "-" : vo.Score.ToString();
            }
        }

        private void HideRewards()
        {
            // Collapses every reward entry; OpenNode scales them back one by one.
            foreach (RectTransform child in Rewards)
            {
                child.localScale = Vector3.zero;
            }
        }

        /// <summary>
        /// Reward child that OpenNode is currently revealing.
        /// </summary>
        Transform _child;

        IEnumerator OpenNode(float f)
        {

            // f is already scaled by _animTime in InternalStart, so this waits f × _animTime
            // real-time seconds.
            yield return new WaitForSecondsRealtime(f * _animTime);

            // Each child scales in over 0.7 × _animTime, then the text of its first child counts
            // up the points for that slot: 0 enemies, 1 trucks, 2 combos, 3 dead civilians; other
            // indices only scale in.
            for (int i = 0; i < Rewards.childCount; i++)
            {
                _child = Rewards.GetChild(i);

                var t1 = 0.7f;
                _child.DOScale(1, t1 * _animTime).SetEase(Ease.OutBack).SetUpdate(true);

                yield return new WaitForSecondsRealtime(t1 * _animTime);

                var txt = _child.GetChild(0).GetComponent<TextMeshProUGUI>();

                if (i == 0)
                {
                    // Example: with a total of 0 and KillEnemyPoint 120, this label and
                    // MainScoreLabel both count 0→120 over _timeNode, leaving the total at 120; a
                    // truck value of 80 then counts the main label 120→200.
                    Count(txt, 0, FinishVo.KillEnemyPoint, _timeNode);
                    Count(MainScoreLabel, _totalMainScore, _totalMainScore + FinishVo.KillEnemyPoint, _timeNode,0);
                    _totalMainScore += FinishVo.KillEnemyPoint;
                    // The pause follows only when points were gained, so a category worth zero
                    // moves straight on.
                    if (FinishVo.KillEnemyPoint > 0)
                    {
                        yield return new WaitForSecondsRealtime(_timeNode);
                    }
                    else
                        yield return new WaitForSecondsRealtime(0);
                }
                else if (i == 1)
                {
                    Count(txt, 0, FinishVo.ExplodedTruckPoint, _timeNode);
                    Count(MainScoreLabel, _totalMainScore, _totalMainScore + FinishVo.ExplodedTruckPoint, _timeNode,0);
                    _totalMainScore += FinishVo.ExplodedTruckPoint;
                    if (FinishVo.ExplodedTruckPoint > 0)
                    {
                        yield return new WaitForSecondsRealtime(_timeNode);
                    }
                    else
                        yield return new WaitForSecondsRealtime(0);
                }
                else if (i == 2)
                {
                    // A null or empty combo list still opens the combo slot and shows 0, and it
                    // adds nothing to the total.
                    if (FinishVo.ComboPointList != null)
                    {
                        if (FinishVo.ComboPointList.Count > 0)
                        {
                            // Every combo reuses the same label and ComboUi: each pass shows that
                            // combo's MetaKey, counts from 0 to its Point, adds it to the total
                            // and waits _timeNode; combos worth 50 and 30 raise a total of 200 to
                            // 250, then 280.
                            for (var j = 0; j < FinishVo.ComboPointList.Count; j++)
                            {
                                _child.GetComponent<ComboUi>().Open(1);
                                _child.GetComponent<ComboUi>().CountId.GetComponent<TextMeshProUGUI>().text =
                                    FinishVo.ComboPointList[j].MetaKey.ToString();

                                Count(txt, 0, FinishVo.ComboPointList[j].Point, _timeNode);
                                Count(MainScoreLabel, _totalMainScore, _totalMainScore + FinishVo.ComboPointList[j].Point, _timeNode,0);

                                _totalMainScore += FinishVo.ComboPointList[j].Point;

                                yield return new WaitForSecondsRealtime(_timeNode);
                            }
                        }
                        else
                        {
                            _child.GetComponent<ComboUi>().Open(1);
                            _child.GetComponent<ComboUi>().CountId.GetComponent<TextMeshProUGUI>().text =
                                0.ToString();

                            Count(txt, 0, 0, 0);
                            yield return new WaitForSecondsRealtime(0);
                        }
                    }
                    else
                    {
                        _child.GetComponent<ComboUi>().Open(1);
                        _child.GetComponent<ComboUi>().CountId.GetComponent<TextMeshProUGUI>().text =
                            0.ToString();

                        Count(txt, 0, 0, 0);
                        yield return new WaitForSecondsRealtime(0);
                    }
                }
                else if (i == 3)
                {
                    Count(txt, 0, FinishVo.DeadCivilPoint, _timeNode);
                    Count(MainScoreLabel, _totalMainScore, _totalMainScore + FinishVo.DeadCivilPoint, _timeNode,0);
                    _totalMainScore += FinishVo.DeadCivilPoint;
                    // Unlike the other categories, this pause follows only a negative value, which
                    // makes the main label count down.
                    if (FinishVo.DeadCivilPoint < 0)
                    {
                        yield return new WaitForSecondsRealtime(_timeNode);
                    }
                    else
                        yield return new WaitForSecondsRealtime(0);
                }
            }

            BringTopList();
        }

        public void Count(TextMeshProUGUI texter, int from, int to, float time, float delayTime = 0)
        {
            // Stops tweens that target this label before new ones start.
            texter.DOKill();

            int counter = from;
            // Pops the label up to 1.3 scale over 0.5 × _animTime; nothing here scales it back.
            texter.DOScale(1.3f, 0.5f*_animTime).SetEase(Ease.OutBack).SetUpdate(true).SetAutoKill(true).SetDelay(delayTime).SetUpdate(true);
            // Tweens a local int from 'from' to 'to' over 'time' with InOutExpo easing and writes
            // it to the label on each update, so the number moves slowly at both ends and fast in
            // the middle.
            DOTween.To(() => counter, x => { counter = x; }, to, time).OnUpdate(() => { texter.text = counter.ToString(); }).SetUpdate(true).SetEase(Ease.InOutExpo).SetAutoKill(true).SetDelay(delayTime).SetUpdate(true);
        }

        private void FlyWings(float time)
        {
            // With _animTime 1 and time 2, the wings rise to Y 5 by 3.5 s, then from 4 s swing
            // forever between 5 and -40; the shadow shrinks to 0.5 and then loops between 0.5 and
            // 0.8 on the same timing.
            ScoreWings.DOAnchorPosY(5f, 1.5f*_animTime).SetDelay(time).SetEase(Ease.OutQuad).SetUpdate(true);
            ScoreWings.DOAnchorPosY(-40f, 1.5f*_animTime).SetDelay(time + 2f*_animTime).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).SetUpdate(true);

            Shadow.DOScale(0.5f, 1.5f*_animTime).SetEase(Ease.OutQuad).SetDelay(time).SetUpdate(true);
            Shadow.DOScale(0.8f, 1.5f*_animTime).SetEase(Ease.InOutQuad).SetDelay(time + 2f*_animTime).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
        }

        private void BringTopList(float time = 0)
        {
            // Fills the leaderboard before the panels slide in, so the rows are ready when they
            // come into view.
            SetData();

            // Wings and shadow slide left to X -330 while the top list and its shadow grow and
            // slide right to X 330, all over 1.5 × _animTime.
            ScoreWings.DOAnchorPosX(-330, 1.5f*_animTime).SetDelay(time).SetEase(Ease.InOutQuad).SetUpdate(true);
            Shadow.DOAnchorPosX(-330, 1.5f*_animTime).SetDelay(time).SetEase(Ease.InOutQuad).SetUpdate(true);
            
            TopList.DOScale(1, 1.5f*_animTime).SetUpdate(true);
            ListShadow.DOScale(1, 1.5f*_animTime).SetUpdate(true);

            TopList.DOAnchorPosX(330, 1.5f*_animTime).SetDelay(time).SetEase(Ease.InOutQuad).SetUpdate(true);
            ListShadow.DOAnchorPosX(330, 1.5f*_animTime).SetDelay(time).SetEase(Ease.InOutQuad).SetUpdate(true);
            
            // The buttons start to appear once the slide has finished.
            SetConfirmEnable(1.5f*_animTime);
        }

        private void SetData()
        {
            // Reads ToplistWithLevelResponseVo from FinishVo, so the finish response must include
            // it.
            SubLine.text = localizationService.GetText("File") + " " + FinishVo.ToplistWithLevelResponseVo.LevelId;
            SetTopListItemsData(FinishVo.ToplistWithLevelResponseVo.TopList);
            SetUserScoreData(FinishVo.ToplistWithLevelResponseVo.UserScoreVo);
        }

        private void SetUserScoreData(TopListVo vo)
        {
            // Logs the user's entry as JSON to the Unity console before it is shown.
            Debug.Log(JsonConvert.SerializeObject(vo));

            // Uses the same display rules as the leaderboard rows.
            UserScoreData.UserName.text = string.IsNullOrEmpty(vo.DisplayName) ? localizationService.GetText("NoName") : vo.DisplayName;
            UserScoreData.UserOrder.text = vo.MetaOrder < 1 ? "-" : vo.MetaOrder.ToString();
            UserScoreData.UserScore.text = vo.Score < 1 ? "-" : vo.Score.ToString();
        }

        private void SetConfirmEnable(float time = 0)
        {
            var t1 = 0.2f;
            // Restart scales in first and Confirm follows 0.2 × _animTime later; with _animTime 1
            // that is 1.5 s and 1.7 s after BringTopList.
            Confirm.DOScale(1, 0.8f* _animTime).SetEase(Ease.OutBack).SetDelay(time + t1 * _animTime).SetUpdate(true);
            Restart.DOScale(1, 0.8f * _animTime).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
        }

        public void OnConfirmClick()
        {
            // Only raises the event on the view's dispatcher; whatever listens for it decides the
            // response.
            dispatcher.Dispatch(InfiniteFinishScreenEvent.Confirm);
        }

        public void OnTryAgainClick()
        {
            dispatcher.Dispatch(InfiniteFinishScreenEvent.TryAgain);
        }
    }
}
