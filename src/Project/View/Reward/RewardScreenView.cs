/*
 * Animates the reward panel with DOTween. Come runs a timed sequence: the reward, shadow and text
 * pop in after 0.5 s, the reward starts bobbing at 1.5 s, and the confirm button appears at 1.5 s.
 * Every tween ignores the time scale. The view's dispatcher is exposed through the explicit
 * IPanelView property.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.View;
using DG.Tweening;
using strange.extensions.dispatcher.eventdispatcher.api;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
using Core.Testing.Integration;

namespace Assets.Scripts.Project.View.Reward
{
    [IntegrationTestable(typeof(RewardScreenEvent))]
    public class RewardScreenView : ModelView, IPanelView
    {
        public RectTransform Reward;
        public RectTransform Shadow;
        public RectTransform Confirm;
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Texter;

        public IPanelVo vo { get; set; }
        
        public void Come()
        {
            SetWings(0.5F);
            FlyWings(1.5f);
            SetConfirmEnable(1.5f);
        }

        void SetWings(float time)
        {
            Reward.transform.localScale = Vector3.zero;
            // The reward grows to scale 2 and slides to y 0 over 0.8 s. With a delay of 0.5 this
            // ends at 1.3 s.
            Reward.DOScale(2, 0.8F).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
            Reward.DOAnchorPosY(0, 0.8F).SetDelay(time).SetUpdate(true);

            Shadow.transform.localScale = Vector3.zero;
            Shadow.DOScale(0.8F, 0.8F).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
            Texter.transform.localScale = Vector3.zero;
            Texter.DOScale(2, 0.8F).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
        }

        void PlayMusic()
        {
            dispatcher.Dispatch(RewardScreenEvent.PlayMusic);
        }

        void FlyWings(float time)
        {
            // With time 1.5, the reward rises to y 40 between 1.5 and 3.0 s and plays the music as
            // it starts. From 3.5 s it loops endlessly between 40 and 0, 1.5 s each way. The
            // shadow does the same between scales 0.5 and 0.8.
            Reward.DOAnchorPosY(40, 1.5F).SetEase(Ease.OutQuad).SetDelay(time).OnStart(PlayMusic).SetUpdate(true);
            Reward.DOAnchorPosY(0, 1.5F).SetEase(Ease.InOutQuad).SetDelay(time+2).SetLoops(-1,LoopType.Yoyo).SetUpdate(true);
            Shadow.DOScale(0.5F, 1.5F).SetEase(Ease.OutQuad).SetDelay(time).SetUpdate(true);
            Shadow.DOScale(0.8F, 1.5F).SetEase(Ease.InOutQuad).SetDelay(time+2).SetLoops(-1,LoopType.Yoyo).SetUpdate(true);
        }
        
        void SetConfirmEnable(float time)
        {
            Confirm.transform.localScale = Vector3.zero;
            // The confirm button pops in at the same time as the bob starts.
            Confirm.DOScale(1, 0.8f).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
        }

        public Sprite Image
        {
            // Write-only, and it needs an Image component on the Reward object.
            set { Reward.GetComponent<Image>().sprite = value; }
        }
        
        public void OnConfirmClick()
        {
            dispatcher.Dispatch(RewardScreenEvent.Confirm);
        }

        /// <summary>
        /// Explicit implementation that hands IPanelView users the view's own dispatcher.
        /// </summary>
        IEventDispatcher IPanelView.dispatcher
        {
            get { return dispatcher; }
        }
    }
}
