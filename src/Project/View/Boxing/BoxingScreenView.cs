/*
 * Boxing screen view. It lists the daily rewards as prize tiles, shows a countdown to the next
 * free punch, and plays a prize-cycling animation that lands on the tile the server picked.
 * Button, Escape and Space input become Abort and Punch events for BoxingScreenMediator, and the
 * view dispatches PunchDone when the animation ends. The countdown and the animation are both
 * coroutines that start themselves again once per step, using the _builder and _counter fields.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.View.TopBar;
using JetBrains.Annotations;
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Screen = Assets.Scripts.Core.Manager.Screen.ScreenEvent;

namespace Assets.Scripts.Project.View.Boxing
{
    public class BoxingScreenView : ModelView
    {
        [Inject]
        public IPurchaseModel purchaseModel { get; set; }
        
        [Inject]
        public IItemModel itemModel { get; set; }
        
        public GameObject Prizes;
        public GameObject ScreenPrize;
        public Color PrizeColor;
        public Color SelectedColor;
        public GameObject PriceButton;
        public TextMeshProUGUI FreePunchTimer;

        private float _counter;
        private readonly StringBuilder _builder = new StringBuilder();
        
        public void OnAbortClick()
        {
            dispatcher.Dispatch(BoxingScreenEvent.EffectSound, "button");
            dispatcher.Dispatch(BoxingScreenEvent.Abort);
        }

        [UsedImplicitly]
        private void Update()
        {
            // Escape acts like the abort button and Space like the punch button; both keys are
            // checked every frame.
            if (Input.GetKeyDown(KeyCode.Escape))
                OnAbortClick();

            if (Input.GetKeyDown(KeyCode.Space))
                Punch();
        }

        public void Setup(List<DailyRewardVo> rewards)
        {
            model.ChangeTopBar(new[]
            {
                TopBarElements.Coin,
                TopBarElements.Settings,
                TopBarElements.Bullet
            });
            MakeList(rewards);
        }
        
        /// <summary>
        /// Tile i of Prizes shows reward i, so Prizes needs at least as many children as there are
        /// rewards. Tiles past the end of the list keep their current active state.
        /// </summary>
        private void MakeList(List<DailyRewardVo> rewards)
        {
            for (var i = 0; i < rewards.Count; i++)
            {
                Prizes.transform.GetChild(i).gameObject.SetActive(true);
                // Label rules: the amount plus a coin, bullet or medal sprite tag; the amount plus
                // X for missiles and grenades; the item key for any other currency type.
                if (rewards[i].CurrencyType == CurrencyType.Coin)
                {
                    Prizes.transform.GetChild(i).GetComponentInChildren<TextMeshProUGUI>().text = rewards[i].RewardAmount + "<sprite name=coin_shop>";
                }
                else if (rewards[i].CurrencyType == CurrencyType.Bullet)
                {
                    Prizes.transform.GetChild(i).GetComponentInChildren<TextMeshProUGUI>().text = rewards[i].RewardAmount + "<sprite name=bullet>";
                }
                else if (rewards[i].CurrencyType == CurrencyType.Medal)
                {
                    Prizes.transform.GetChild(i).GetComponentInChildren<TextMeshProUGUI>().text = rewards[i].RewardAmount + "<sprite name=medal>";
                }
                else if (rewards[i].CurrencyType == CurrencyType.Missile)
                {
                    Prizes.transform.GetChild(i).GetComponentInChildren<TextMeshProUGUI>().text = rewards[i].RewardAmount + "X";
                }
                else if (rewards[i].CurrencyType == CurrencyType.Grenade)
                {
                    Prizes.transform.GetChild(i).GetComponentInChildren<TextMeshProUGUI>().text = rewards[i].RewardAmount + "X";
                }
                else
                {
                    Prizes.transform.GetChild(i).GetComponentInChildren<TextMeshProUGUI>().text = rewards[i].ItemKey;
                }
                    
                // The icon goes on the tile's second child. Rewards with an empty ItemKey take
                // their thumbnail from the purchase model, and others from the item model, both
                // looked up by MetaKey.
                if (rewards[i].ItemKey == string.Empty)
                {
                    Prizes.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = purchaseModel.GetByIdFromDataMap(rewards[i].MetaKey).Thumbnail;
                }
                else
                {
                    Prizes.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = itemModel.GetByKey(rewards[i].MetaKey).Asset.Thumbnail;
                }
            }
        }
        
        internal void SetPunchCounter(long time, int duration)
        {
            StopCoroutine("Count");
            
            // time is treated as milliseconds since the Unix epoch. The remaining wait is duration
            // seconds plus one second minus the elapsed time, so a duration of 3600 with 600000 ms
            // elapsed gives 3001 seconds, shown as 00:50:01.
            var epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var timeNow = (long) (DateTime.UtcNow - epochStart).TotalMilliseconds;
            var result = TimeSpan.FromSeconds(duration) + TimeSpan.FromSeconds(1) - TimeSpan.FromMilliseconds(double.Parse((timeNow-time).ToString()));

            FreePunchTimer.text = string.Empty;
                
            // No countdown starts when a day or more remains or when less than a second is left,
            // and the timer text stays empty.
            if (result.Days > 0)
                return;
            
            if (result.TotalSeconds < 1d)
                return;
            
            StartCoroutine(Count(result));
        }

        /// <summary>
        /// Shows the localized BoxingCounter text followed by HH:MM:SS in a larger size, then waits
        /// one second. It then starts itself again with one second less, or, once below one second,
        /// clears the text and hides PriceButton.
        /// </summary>
        private IEnumerator Count(TimeSpan time)
        {
            _builder.Remove(0, _builder.Length);
            _builder.Append(model.GetText("BoxingCounter"));
            _builder.Append("<size=+6> ");
            _builder.Append(time.Hours.ToString("00"));
            _builder.Append(":");
            _builder.Append(time.Minutes.ToString("00"));
            _builder.Append(":");
            _builder.Append(time.Seconds.ToString("00"));
            _builder.Append("</size>");
            
            FreePunchTimer.text = _builder.ToString();

            yield return new WaitForSeconds(1);
            
            time -= TimeSpan.FromSeconds(1);
            
            if (time.TotalSeconds < 1d)
            {
                FreePunchTimer.text = string.Empty;
                PriceButton.SetActive(false);
            }
            else
            {
                StartCoroutine(Count(time));
            }
        }

        public void StartAnimation(int order)
        {
            // The prize cycling runs for about 4 seconds before landing on order.
            StartCoroutine(PrizeSelector(4, order));
        }

        public void Punch()
        {
            dispatcher.Dispatch(BoxingScreenEvent.Punch);
        }

        /// <summary>
        /// Each step highlights one random tile, copies its icon to ScreenPrize, waits 0.05
        /// seconds, then starts a new step with 0.05 less time, so a totalTime of 4 gives about 80
        /// steps. When the time is used up, the last random tile is reset, the tile at order is
        /// highlighted, and PunchDone follows one second later.
        /// </summary>
        private IEnumerator PrizeSelector(float totalTime, int order)
        {
            foreach (Transform child in Prizes.transform)
                child.GetComponent<Image>().color = PrizeColor;

            // The int overload of Random.Range excludes its upper bound, giving an index from 0 to
            // childCount minus 1.
            var randomNum = Mathf.FloorToInt(Random.Range(0, Prizes.transform.childCount));

            Prizes.transform.GetChild(randomNum).GetComponent<Image>().color = SelectedColor;
            ChangeScreenPrize(Prizes.transform.GetChild(randomNum));

            yield return new WaitForSeconds(0.05f);
            _counter = totalTime - 0.05f;
            if (_counter > 0)
                StartCoroutine(PrizeSelector(_counter, order));
            else
            {
                Prizes.transform.GetChild(randomNum).GetComponent<Image>().color = PrizeColor;
                Prizes.transform.GetChild(order).GetComponent<Image>().color = SelectedColor;
                ChangeScreenPrize(Prizes.transform.GetChild(order));
                yield return new WaitForSeconds(1f);
                dispatcher.Dispatch(BoxingScreenEvent.PunchDone);
            }
        }

        /// <summary>
        /// Copies the icon from the prize tile's second child to ScreenPrize's first child.
        /// </summary>
        private void ChangeScreenPrize(Transform prz)
        {
            ScreenPrize.transform.GetChild(0).GetComponent<Image>().sprite = prz.GetChild(1).GetComponent<Image>().sprite;
        }
    }
}
