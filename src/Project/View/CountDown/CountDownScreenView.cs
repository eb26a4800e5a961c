/*
 * Shows a revive countdown with two coroutines started together: one writes the seconds left to a
 * label, the other grows a red fill from 0 to 1 and raises TimeOut when it is full. The revive
 * cost is set through Init. Each button handler stops both coroutines before dispatching its
 * event, so a choice made in time prevents the timeout.
 */
using System.Collections;
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.CountDown
{
	public class CountDownScreenView : EventView, IPanelView
	{
		public int Time;

		public Image RedFill;
		public TextMeshProUGUI TimeLabel;
		public TextMeshProUGUI CostLabel;
		public GameObject VideoButton;
		public GameObject CoinButton;

		public IPanelVo vo { get; set; }

		public void Init(int reviveCost)
		{
			CostLabel.text = reviveCost.ToString();
		}

		public void StartCounter()
		{
			RedFill.fillAmount = 0;
			StartCoroutine(StartCountdown());
			StartCoroutine(StartFillAmountUp());
		}

		private IEnumerator StartCountdown()
		{
			var currentTime = Time;
			// The loop runs while the value is above -1, so zero is shown too. With Time 3 the
			// label reads 3, 2, 1, 0, one second each.
			while (currentTime > -1)
			{
				TimeLabel.text = currentTime.ToString();
				yield return new WaitForSeconds(1f);
				currentTime--;
			}
		}

		private IEnumerator StartFillAmountUp()
		{
			while (RedFill.fillAmount < 1f)
			{
				// Each step waits and then adds 1/Time × deltaTime. With Time 5 and deltaTime
				// 0.02, each step adds 0.004.
				yield return new WaitForSeconds(1f / Time * UnityEngine.Time.deltaTime);
				RedFill.fillAmount += 1f / Time * UnityEngine.Time.deltaTime;
			}

			OnTimeOut();
		}

		public void OnTimeOut()
		{
			dispatcher.Dispatch(CountDownScreenEvent.TimeOut);
		}
		
		public void OnClickClose()
		{
			StopAllCoroutines();
			dispatcher.Dispatch(CountDownScreenEvent.Close);
		}

		public void OnClickReviveByAd()
		{
			StopAllCoroutines();
			dispatcher.Dispatch(CountDownScreenEvent.ReviveAd);
		}

		public void OnClickReviveByCoin()
		{
			StopAllCoroutines();
			dispatcher.Dispatch(CountDownScreenEvent.ReviveCoin);
		}
	}
}
