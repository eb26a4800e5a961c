/*
 * Plays the animated result card for a finished level. The score wings and shadow pop in, and the
 * score counts up while earned stars land one by one. The reward items then scale in, the wings
 * settle into an endless bob, and the confirm button appears. Come() chains these steps through
 * start delays computed from StarCount, so StarCount and Score must be set first. A confirm click
 * and the Escape key send the same Confirm event to the mediator.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.View;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Project.View.Infinite
{
    public class InfiniteScreenView : ModelView
    {
        public RectTransform ScoreWings, Shadow, Rewards, Confirm;
        public TextMeshProUGUI LevelLabel, ScoreLabel, CoinLabel, MedalLabel, BulletLabel;
        public RectTransform[] Stars;
        [HideInInspector] public int StarCount;

        public int Score;
        [UsedImplicitly]
        private void Update()
        {
            // Escape is handled like the confirm click, even before the confirm button has scaled
            // in.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                dispatcher.Dispatch(InfiniteScreenEvent.Confirm);
            }
        }
        
        public void OnConfirmClick()
        {
            dispatcher.Dispatch(InfiniteScreenEvent.Confirm);
        }

        public void SetCurrencyText(CurrencyType currencyType, int value)
        {
            // Any currency type other than Bullet is written to the coin label.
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
                // The label shows the model's text for the key "Level", a space, then the level
                // name.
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


        public void Come()
        {
            HideRewards();
            SetWings(.5f);
            PlayMusic();
            OpenStars(1.3f);
            // With StarCount = 3, stars start at 1.3 s and rewards at 1.3 + 2.1 + 0.7 + 0.5 = 4.6
            // s, which is when the last star finishes. The wings fly at 5.1 s and the confirm
            // button appears at 6.6 s.
            OpenRewards(1.3f + StarCount * .7f + .7f + .5f);
            FlyWings(1.3f + StarCount * .7f + .7f + .5f + .5f);
            SetConfirmEnable(1.3f + StarCount * .7f + .7f + .5f + .5f + 1.5f);
        }

        void HideRewards()
        {
            foreach (Transform reward in Rewards)
            {
                // Each direct child of Rewards starts at zero scale so that OpenRewards can grow
                // it to full size.
                reward.localScale = Vector3.zero;
            }
        }

        void SetWings(float time)
        {
            ScoreWings.transform.localScale = Vector3.zero;
            // SetUpdate(true) runs each tween on unscaled time, which is needed because the
            // mediator sets the time scale to 0 while this screen is shown.
            ScoreWings.DOScale(1, .8f).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
            ScoreWings.DOAnchorPosY(-110, .8f).SetDelay(time).SetUpdate(true);
            Shadow.transform.localScale = Vector3.zero;
            Shadow.DOScale(1, .8f).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
        }

        void PlayMusic()
        {
            dispatcher.Dispatch(InfiniteScreenEvent.PlayMusic);
        }

        void OpenStars(float time)
        {
            var counter = 0;
            // The counter tweens from 0 to Score over StarCount * 0.7 + 0.5 s, for example 2.6 s
            // for three stars, and the label is rewritten on every update.
            DOTween.To(() => counter, x => counter = x, Score, StarCount * .7f + .5f).OnUpdate(() =>
            {
                ScoreLabel.text = counter.ToString();
                
            }).SetDelay(time).SetUpdate(true).SetEase(Ease.InOutExpo).SetAutoKill();
            // StarCount must not exceed Stars.Length; stars at index StarCount and above are left
            // untouched.
            for (int i = 0; i < StarCount; i++)
            {
                var go = Stars[i].gameObject;
                Stars[i].transform.localScale = Vector3.one * 5;
                // Star i starts at five times its size and shrinks in after time + 1.2 + 0.7 * i
                // seconds; its object is activated only when that delay ends.
                Stars[i].DOScale(1, .7f).SetEase(Ease.InBack).SetUpdate(true).SetDelay(time + i * .7f + .7f + .5f).OnStart(() =>
                {
                    go.SetActive(true);
                });
            }
        }

        void OpenRewards(float time)
        {
            for (int i = 0; i < Rewards.transform.childCount; i++)
            {
                // Children are staggered by 0.2 s each, growing from the zero scale that
                // HideRewards set.
                Rewards.GetChild(i).DOScale(1, .7f).SetUpdate(true).SetEase(Ease.OutBack).SetDelay(time + i * .2f);
            }
        }
        void FlyWings(float time)
        {
            ScoreWings.DOAnchorPosY(5, 1.5f).SetDelay(time).SetUpdate(true).SetEase(Ease.OutQuad);
            // Starts 0.5 s after the first rise ends and then yoyos between 5 and -40 forever,
            // since -1 loops never stop.
            ScoreWings.DOAnchorPosY(-40, 1.5f).SetDelay(time + 2).SetUpdate(true).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
            Shadow.DOScale(.5f, 1.5f).SetEase(Ease.OutQuad).SetUpdate(true).SetDelay(time);
            // The shadow follows the same timing as the wings, shrinking to 0.5 and then pulsing
            // between 0.5 and 0.8.
            Shadow.DOScale(.8f, 1.5f).SetEase(Ease.InOutQuad).SetUpdate(true).SetDelay(time + 2).SetLoops(-1, LoopType.Yoyo);
        }

        void SetConfirmEnable(float time)
        {
            Confirm.transform.localScale = Vector3.zero;
            Confirm.DOScale(1, .8f).SetEase(Ease.OutBack).SetUpdate(true).SetDelay(time);
        }
    }
}
