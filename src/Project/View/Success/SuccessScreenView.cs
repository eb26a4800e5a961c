/*
 * Plays the success screen's timed reveal. Come hides the reward items and schedules tweens whose
 * delays grow with StarCount: wings and shadow grow, the score counts up, stars shrink into place
 * one by one, rewards pop in, the wings start an endless float, and Confirm appears last. Each
 * tween uses SetUpdate(true), so DOTween runs it independently of Time.timeScale. The confirm
 * button and the Escape key both raise Confirm for the mediator.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.View;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Success
{
    public class SuccessScreenView : ModelView
    {
        public RectTransform ScoreWings;
        public RectTransform Shadow;
        public RectTransform Rewards;
        public RectTransform Confirm;

        public TextMeshProUGUI LevelLabel;
        public TextMeshProUGUI ScoreLabel;
        
        public TextMeshProUGUI CoinLabel;
        public TextMeshProUGUI MedalLabel;
        public TextMeshProUGUI BulletLabel;
        
        /// <summary>
        /// Stars[i] is read for i below StarCount, so StarCount must not exceed the length of this
        /// array.
        /// </summary>
        public RectTransform[] Stars;

        [HideInInspector] public int StarCount;
        /// <summary>
        /// Target value for the score count-up in OpenStars.
        /// </summary>
        public int Score;
        
        [UsedImplicitly]
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                dispatcher.Dispatch(SuccessScreenEvent.Confirm);
            }
        }

        public void OnConfirmClick()
        {
            dispatcher.Dispatch(SuccessScreenEvent.Confirm);
        }

        public void SetCurrencyText(CurrencyType currencyType, int value)
        {
            if (currencyType == CurrencyType.Bullet)
            {
                Bullet = value;
            }
            else
            {
                Coin = value;
            }
        }

        public string LevelName
        {
            set
            {
                // Puts the localized "Level" text in front of the level name.
                LevelLabel.text = model.GetText("Level") + " " + value;
            }
        }
        
        public int Coin
        {
            set
            {
                CoinLabel.text = value.ToString();
            }
        }
        
        public int Medal
        {
            set
            {
                MedalLabel.text = value.ToString();
            }
        }
        
        public int Bullet
        {
            set
            {
                BulletLabel.text = value.ToString();
            }
        }

        /// <summary>
        /// The timeline is derived from StarCount. For example, with StarCount 3 the stars begin at
        /// 1.3 seconds, rewards at 1.3+2.1+0.7+0.5 = 4.6, the wing float at 5.1, and Confirm at
        /// 6.6.
        /// </summary>
        public void Come()
        {
            HideRewards();
            SetWings(0.5f);
            PlayMusic();
            OpenStars(1.3f);
            OpenRewards(1.3f + StarCount * 0.7f + 0.7f + 0.5f);
            FlyWings(1.3f + StarCount * 0.7f + 0.7f + 0.5f + 0.5f);
            SetConfirmEnable(1.3f + StarCount * 0.7f + 0.7f + 0.5f + 0.5f + 1.5f);
        }

        void HideRewards()
        {
            foreach (Transform reward in Rewards)
            {
                reward.localScale = Vector3.zero;
            }
        }

        void SetWings(float time)
        {
            ScoreWings.transform.localScale = Vector3.zero;
            ScoreWings.DOScale(1, 0.8f).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
            ScoreWings.DOAnchorPosY(-110, 0.8f).SetDelay(time).SetUpdate(true);
            Shadow.transform.localScale = Vector3.zero;
            Shadow.DOScale(1, 0.8f).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
        }

        void PlayMusic()
        {
            dispatcher.Dispatch(SuccessScreenEvent.PlayMusic);
        }

        void OpenStars(float time)
        {
            int counter = 0;
            // Tweens the local counter from 0 to Score over StarCount*0.7+0.5 seconds. OnUpdate
            // copies the counter into the label, so with 3 stars the count runs from 1.3 to 3.9
            // seconds.
            DOTween.To(() => counter, x => counter = x, Score, StarCount * 0.7f + 0.5f)
                .OnUpdate(() => { ScoreLabel.text = counter.ToString(); })
                .SetDelay(time)
                .SetUpdate(true)
                .SetEase(Ease.InOutExpo)
                .SetAutoKill();

            for (int i = 0; i < StarCount; i++)
            {
                // Declared inside the loop so that each OnStart closure captures its own star
                // rather than a shared variable.
                GameObject go = Stars[i].gameObject;
                Stars[i].transform.localScale = Vector3.one * 5;
                // Star i starts at time+i*0.7+1.2 and is made active only when its tween starts.
                // With time 1.3 and three stars they start at 2.5, 3.2 and 3.9, and the last one
                // ends at 4.6, exactly when OpenRewards begins.
                Stars[i].DOScale(1, 0.7f).SetEase(Ease.InBack)
                    .SetUpdate(true)
                    .SetDelay(time + i * 0.7f + 0.7f + 0.5f)
                    .OnStart(() => { go.SetActive(true); });
            }
        }

        void OpenRewards(float time)
        {
            for (int i = 0; i < Rewards.transform.childCount; i++)
            {
                // Each reward child starts 0.2 seconds after the one before it.
                Rewards.GetChild(i).DOScale(1, 0.7f).SetUpdate(true).SetEase(Ease.OutBack).SetDelay(time + i * 0.2f);
            }
        }

        void FlyWings(float time)
        {
            // The wings rise to 5 over 1.5 seconds. After a 0.5-second pause the second tween
            // takes them to -40 and yoyos back forever, since -1 loops means no end.
            ScoreWings.DOAnchorPosY(5, 1.5f).SetUpdate(true).SetEase(Ease.OutQuad).SetDelay(time);
            ScoreWings.DOAnchorPosY(-40, 1.5f)
                .SetUpdate(true)
                .SetEase(Ease.InOutQuad)
                .SetDelay(time + 2)
                .SetLoops(-1, LoopType.Yoyo);

            // The shadow follows the same timing as the wings, so it shrinks when the wings rise
            // and grows when they fall.
            Shadow.DOScale(0.5f, 1.5f).SetUpdate(true).SetEase(Ease.OutQuad).SetDelay(time);
            Shadow.DOScale(0.8f, 1.5f)
                .SetUpdate(true)
                .SetEase(Ease.InOutQuad)
                .SetDelay(time + 2)
                .SetLoops(-1, LoopType.Yoyo);
        }

        void SetConfirmEnable(float time)
        {
            // Confirm stays at zero scale until its delay ends, so it cannot be seen or clicked
            // before the reveal finishes.
            Confirm.transform.localScale = Vector3.zero;
            Confirm.DOScale(1, 0.8f).SetUpdate(true).SetDelay(time).SetEase(Ease.OutBack);
        }
    }
}
