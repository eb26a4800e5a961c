/*
 * Pulses a speech bubble: Animate shrinks it to 0.8 after one second, springs it back at 1.3
 * seconds, and calls itself again, looping forever. Close and Open first kill any running tweens,
 * and Open restarts the loop once the bubble has grown.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.View.Team
{
	public class SpeechBubble : MonoBehaviour
	{
		[UsedImplicitly]
		private void Start()
		{
			Animate();
		}

		void Animate()
		{
			transform.DOScale(Vector3.one * 0.8f, 0.3f).SetDelay(1).SetEase(Ease.InQuad);
			transform.DOScale(Vector3.one, 1).SetDelay(1.3f).SetEase(Ease.OutElastic).OnComplete(Animate);
		}

		public void Close()
		{
			transform.DOKill();
			transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
		}

		public void Open()
		{
			transform.DOKill();
			transform.DOScale(Vector3.one, 0.9f).SetDelay(0.9f).SetEase(Ease.OutBack).OnComplete(Animate);
		}
	}
}
