/*
 * Shows a combo counter that pops up when the count reaches 2 or more and disappears when no new
 * hit arrives within Cooldown seconds. Each assignment to NumberLabel restarts the attached Timer.
 * The timer ticks drain the slider image, and when the timer ends it pauses and plays the closing
 * scale animation. All tweens use unscaled time, so they still play while the game's time scale is
 * zero.
 */
using Assets.Scripts.Project.Utils;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Combo
{
	[RequireComponent(typeof(Timer))]
	public class ComboUi : MonoBehaviour
	{
		[HideInInspector]
		public Timer SliderTimer;

		public GameObject Container;
		public Transform CountId;
		public Image SliderImage;
		public float Cooldown = 2f;
		private int _numberLabel;

		private void Start()
		{
			// Hides the counter instantly at start, so it stays invisible until the first combo of
			// 2.
			Close(0f);
			SliderTimer = GetComponent<Timer>();
			SliderTimer.TotalTime = Cooldown;
			SliderTimer.EndEvent += OnTimerEnd;
			SliderTimer.TickEvent += OnTimerTick;
			SliderTimer.ResumeTime();
		}

		private void OnTimerEnd()
		{
			Close();
			SliderTimer.PauseTime();
		}

		private void OnTimerTick()
		{
			// Each tick removes that frame's share of Cooldown; with Cooldown 2 and a 0.02-second
			// frame, the fill drops by 0.01.
			SliderImage.fillAmount -= Time.deltaTime / Cooldown;
		}

		public int NumberLabel
		{
			get => _numberLabel;
			set
			{
				_numberLabel = value;
				SliderTimer.ResetTime();
				SliderTimer.ResumeTime();

				// A count of 0 or 1 only restarts the timer and leaves the counter hidden.
				if (_numberLabel <= 1) return;

				Open();
				CountId.GetComponent<TextMeshProUGUI>().text = _numberLabel.ToString();
			}
		}

		public void Open(float time = 1f)
		{
			Container.SetActive(true);
			CountId.DOKill();
			CountId.DOScale(Vector3.one * 0.8f, 0.3f).SetEase(Ease.InQuad).SetUpdate(true);
			CountId.DOScale(Vector3.one, 1f).SetEase(Ease.OutElastic).SetDelay(0.3f).SetUpdate(true);
			// Killing the earlier container tween without completing it keeps an unfinished Close
			// from hiding the container after this Open.
			Container.GetComponent<RectTransform>().DOKill();
			Container.GetComponent<RectTransform>().DOScale(Vector3.one, time).SetEase(Ease.OutBack).SetAutoKill().SetUpdate(true);
			// Refills the slider so the next countdown starts from full.
			SliderImage.fillAmount = 1f;
		}

		private void Close(float time = 0.3f)
		{
			// Passing true completes any running tween first, so the close animation starts from a
			// finished scale.
			Container.GetComponent<RectTransform>().DOKill(true);
			Container.GetComponent<RectTransform>().DOScale(Vector3.one * 0.1f, time).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
			{
				// Reset once the container is hidden, so the next combo counts from the start.
				_numberLabel = 0;
				Container.SetActive(false);
			});
		}
	}
}
