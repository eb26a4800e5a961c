/*
 * Draws the top bar: XP, level, three currency counters, and buttons leading to shops, settings
 * and profile. Each entry in objs is a panel slid vertically, where y 200 is hidden and y 0 is
 * shown. Show finds panels by matching a GameObject's name to a TopBarElements name. Currency
 * changes animate a label from its current text to the new amount, and during a level the bar
 * hides again once counting ends.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.View.CoinShop;
using Assets.Scripts.Project.Model.View;
using System.Linq;


namespace Assets.Scripts.Project.View.TopBar
{
    public class TopBarView : ModelView
    {
        public Slider XpBar;
        public TextMeshProUGUI LevelLabel;

        public TextMeshProUGUI SoftLabel;
        public TextMeshProUGUI HardLabel;
        public TextMeshProUGUI MedalLabel;

        public GameObject LeftPanel;
        public GameObject RightPanel;

        public GameObject SettingButton;

        public GameObject[] objs;

        public Image ProfileImage;

        public bool LevelRunning;

        public float RequiredXp =100f;
        public Button[] Buttons;

        protected override void Start()
        {
            base.Start();
            // Every panel starts hidden at y 200 until Show brings it down.
            for (int i = 0; i < objs.Length; i++)
            {

                Vector3 position = objs[i].transform.localPosition;
                position.y = 200f;

                objs[i].transform.localPosition = position;
            }

        }

        public void OnCoinClick()
        {
            model.PlayAudio("button");
            // While a level runs, the coin shop opens as a panel over it instead of replacing the
            // screen.
            if (LevelRunning)
            {
                model.OpenCoinShopPanel(new CoinShopPanelVo());
                return;
            }
            model.ChangeScreen("CoinShopScreen");
        }

        public void OnBulletClick()
        {
            model.PlayAudio("button");
            model.ChangeScreen("BulletShopScreen");
        }

        public void OnMedalClick()
        {
            model.PlayAudio("button");
            model.ChangeScreen("MedalShopScreen");
        }

        public void OnSettingsClicked()
        {
            model.PlayAudio("button");
            model.OpenSettingsPanel();

        }

        public void SetCurrency(CurrencyType type, int amount, float time = 2f, float delayTime = 1.5f)
        {

            if (type == CurrencyType.Coin)
            {
                // The label's current text is the count's start value, so it must hold a plain
                // integer for int.Parse.
                Count(SoftLabel, int.Parse(SoftLabel.text), amount, time, delayTime);
            }
            if (type == CurrencyType.Bullet)
            {
                Count(HardLabel, int.Parse(HardLabel.text), amount, time, delayTime);
            }
            if (type == CurrencyType.Medal)
            {
                Count(MedalLabel, int.Parse(MedalLabel.text), amount, time, delayTime);
            }
        }

        private void Count(TextMeshProUGUI texter, int from, int to, float time, float delayTime)
        {

            var counter = from;
            // The label pops to 1.3 scale after the delay. SetUpdate(true) runs the tweens on
            // unscaled time, so they still play while the time scale is 0.
            texter.DOScale(1.3f, 0.5f).SetEase(Ease.OutBack).SetUpdate(true).SetAutoKill(true).
                SetDelay(delayTime);
            // Example: label 100, amount 250, time 2, delay 1.5: after 1.5 s the text counts from
            // 100 to 250 over 2 s, then the label shrinks back to scale 1.
            DOTween.To(() => counter, x => counter = x, to, time)
               .OnUpdate(() => texter.text = counter.ToString())
               .OnComplete(() =>
               {
                   if (LevelRunning)
                   {
                       Show(new TopBarElements[0]);
                   }
                   texter.DOScale(1f, 0.5f).SetEase(Ease.InBack).SetUpdate(true).SetAutoKill(true);
               })
               .SetUpdate(true).SetEase(Ease.InOutExpo).SetAutoKill(true)
               .SetDelay(delayTime);

        }
        public void Show(TopBarElements[] list)
        {
            for (int i = 0; i < objs.Length; i++)
            {
                // Every panel first slides up with a 0.1 s stagger per index and has its button
                // disabled. Listed panels then kill that tween and slide back down; for example,
                // with three panels and one listed, the other two rise.
                objs[i].transform.DOLocalMoveY(200f, 0.7f).SetEase(Ease.InBack).SetDelay(i * 0.1f).SetUpdate(true);
                objs[i].GetComponentInChildren<Button>().interactable = false;
            }
            for (int i = 0; i < list.Length; i++)
            {
                // Each listed element needs an object with the same name, because a missing match
                // leaves obj null.
                var obj = objs.FirstOrDefault(o => o.name == list[i].ToString());
                obj.transform.DOKill();
                obj.GetComponentInChildren<Button>().interactable = true;
                obj.transform.DOLocalMoveY(0f, 0.7f).SetEase(Ease.OutBack).SetUpdate(true);
            }
        }

        public void OnProfileClick()
        {
            model.ChangeScreen("ProfileScreen");
        }
    }

}
