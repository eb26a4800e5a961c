// Stand-in for DOTween Pro's DOTweenAnimation component: a tween set up by its serialized fields
// (animation type, end value, duration, delay, ease, loops), built at Start, driven by DOPlay/DOPause/...
using UnityEngine;

namespace DG.Tweening
{
	public enum DOTweenAnimationType
	{
		None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade, Text, PunchPosition, PunchRotation,
		PunchScale, ShakePosition, ShakeRotation, ShakeScale, CameraAspect, CameraBackgroundColor,
		CameraFieldOfView, CameraOrthoSize, CameraPixelRect, CameraRect, UIWidthHeight, FillAmount
	}

	public class DOTweenAnimation : MonoBehaviour
	{
		public DOTweenAnimationType animationType;
		public float duration = 1f;
		public float delay;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType = LoopType.Restart;
		public string id = string.Empty;
		public bool isRelative;
		public bool isIndependentUpdate;
		public bool autoPlay = true;
		public bool autoKill = true;
		public float endValueFloat;
		public Vector3 endValueV3;
		public Color endValueColor = Color.white;

		public Tween tween;

		private void Start()
		{
			CreateTween();
		}

		public void CreateTween()
		{
			var t = transform;
			switch (animationType)
			{
				case DOTweenAnimationType.Move: tween = t.DOMove(endValueV3, duration); break;
				case DOTweenAnimationType.LocalMove: tween = t.DOLocalMove(endValueV3, duration); break;
				case DOTweenAnimationType.Rotate: tween = t.DORotate(endValueV3, duration); break;
				case DOTweenAnimationType.LocalRotate: tween = t.DOLocalRotate(endValueV3, duration); break;
				case DOTweenAnimationType.Scale: tween = t.DOScale(endValueV3, duration); break;
				case DOTweenAnimationType.ShakePosition: tween = t.DOShakePosition(duration, endValueFloat); break;
				case DOTweenAnimationType.Color:
				case DOTweenAnimationType.Fade:
				{
					var graphic = GetComponent<UnityEngine.UI.Graphic>();
					if (graphic == null) return;
					tween = animationType == DOTweenAnimationType.Color
						? graphic.DOColor(endValueColor, duration)
						: graphic.DOFade(endValueFloat, duration);
					break;
				}
				// Text, punch, camera, size, fill, shake-rotation and shake-scale types build no
				// tween in this stub, so tween stays null and every DO call does nothing. DOTween
				// Pro builds a tween for each of these types.
				default: return;
			}
			tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType)
				.SetRelative(isRelative).SetUpdate(isIndependentUpdate).SetAutoKill(autoKill);
			if (!string.IsNullOrEmpty(id)) tween.SetId(id);
			if (!autoPlay) tween.Pause();
		}

		public void DOPlay() { tween?.Play(); }
		public void DOPause() { tween?.Pause(); }
		public void DOTogglePause() { tween?.TogglePause(); }
		public void DORestart() { tween?.Restart(); }
		public void DORewind() { tween?.Rewind(); }
		public void DOComplete() { tween?.Complete(); }
		public void DOKill() { tween?.Kill(); tween = null; }
	}
}
