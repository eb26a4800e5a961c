// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions, DOTweenModuleUI) and
// DOTween Pro's TextMeshPro shortcuts: each one tweens the target's real value on the frame loop.
using System;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	internal static class Lerp
	{
		internal static float F(float a, float b, float e) { return a + (b - a) * e; }
		internal static Vector3 V3(Vector3 a, Vector3 b, float e) { return new Vector3(F(a.x, b.x, e), F(a.y, b.y, e), F(a.z, b.z, e)); }
		internal static Vector2 V2(Vector2 a, Vector2 b, float e) { return new Vector2(F(a.x, b.x, e), F(a.y, b.y, e)); }
		internal static Color C(Color a, Color b, float e) { return new Color(F(a.r, b.r, e), F(a.g, b.g, e), F(a.b, b.b, e), F(a.a, b.a, e)); }
		internal static Vector3 Add3(Vector3 a, Vector3 b) { return a + b; }
		internal static Vector2 Add2(Vector2 a, Vector2 b) { return a + b; }
		internal static float AddF(float a, float b) { return a + b; }

		/// <summary>Shortest-path angle interpolation, per axis.</summary>
		internal static Vector3 Angles(Vector3 a, Vector3 b, float e)
		{
			return new Vector3(Angle(a.x, b.x, e), Angle(a.y, b.y, e), Angle(a.z, b.z, e));
		}

		private static float Angle(float a, float b, float e)
		{
			var d = ((b - a) % 360f + 540f) % 360f - 180f;
			return a + d * e;
		}

		internal static Tweener V3(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d)
		{
			return Tweener.Create(target, g, s, end, d, V3, Add3);
		}

		internal static Tweener V2(object target, DOGetter<Vector2> g, DOSetter<Vector2> s, Vector2 end, float d)
		{
			return Tweener.Create(target, g, s, end, d, V2, Add2);
		}

		internal static Tweener F(object target, DOGetter<float> g, DOSetter<float> s, float end, float d)
		{
			return Tweener.Create(target, g, s, end, d, F, AddF);
		}

		internal static Tweener C(object target, DOGetter<Color> g, DOSetter<Color> s, Color end, float d)
		{
			return Tweener.Create(target, g, s, end, d, C, null);
		}

		/// <summary>Moves one axis of a vector, leaving the others as they are when each frame applies.</summary>
		internal static Tweener Axis(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, int axis, float end, float d)
		{
			return F(target, () => g()[axis], x =>
			{
				var v = g();
				v[axis] = x;
				s(v);
			}, end, d);
		}

		/// <summary>Shakes a vector around its start value; it ends back at the start.</summary>
		internal static Tweener Shake(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, float duration, Vector3 strength, int vibrato, bool fadeOut)
		{
			// Offsets come from a generator seeded with 1, so each shake repeats the same pattern,
			// and the randomness arguments go unused. DOTween picks a new random direction at each
			// vibration, within the randomness angle.
			var random = new System.Random(1);
			var tw = new Tweener { target = target, duration = duration, ease = Ease.Linear };
			var start = Vector3.zero;
			var offset = Vector3.zero;
			var slot = -1;
			tw.startup = () => start = g();
			tw.apply = e =>
			{
				if (e >= 1f)
				{
					s(start);
					return;
				}
				var n = (int)(e * Math.Max(1, vibrato));
				if (n != slot)
				{
					slot = n;
					offset = new Vector3(
						strength.x * (float)(random.NextDouble() * 2 - 1),
						strength.y * (float)(random.NextDouble() * 2 - 1),
						strength.z * (float)(random.NextDouble() * 2 - 1));
				}
				s(start + offset * (fadeOut ? 1f - e : 1f));
			};
			DOTween.Add(tw);
			return tw;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// In this stub every snapping argument is ignored, whereas DOTween rounds the tweened
		/// values to whole numbers when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Lerp.V3(target, () => target.position, x => target.position = x, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Lerp.Axis(target, () => target.position, x => target.position = x, 0, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Lerp.Axis(target, () => target.position, x => target.position = x, 1, endValue, duration);
		}

		public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Lerp.Axis(target, () => target.position, x => target.position = x, 2, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Lerp.V3(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Lerp.Axis(target, () => target.localPosition, x => target.localPosition = x, 0, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Lerp.Axis(target, () => target.localPosition, x => target.localPosition = x, 1, endValue, duration);
		}

		public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Lerp.Axis(target, () => target.localPosition, x => target.localPosition = x, 2, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Lerp.V3(target, () => target.localScale, x => target.localScale = x, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return Lerp.V3(target, () => target.localScale, x => target.localScale = x, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration, mode);
		}

		private static Tweener Rotate(Transform target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 endValue, float duration, RotateMode mode)
		{
			var tw = Tweener.Create(target, g, s, endValue, duration,
				mode == RotateMode.Fast ? (Func<Vector3, Vector3, float, Vector3>)Lerp.Angles : Lerp.V3, Lerp.Add3);
			// The "add" modes and FastBeyond360 turn by the given angles from the start.
			if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) tw.isRelative = true;
			return tw;
		}

		public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
		{
			var tw = new Tweener { target = target, duration = duration };
			var start = Quaternion.identity;
			var end = Quaternion.identity;
			tw.startup = () =>
			{
				start = target.rotation;
				var dir = towards - target.position;
				if (axisConstraint == AxisConstraint.X) dir.x = 0f;
				if (axisConstraint == AxisConstraint.Y) dir.y = 0f;
				if (axisConstraint == AxisConstraint.Z) dir.z = 0f;
				end = dir.sqrMagnitude > 0f ? Quaternion.LookRotation(dir, up ?? Vector3.up) : start;
			};
			tw.apply = e => target.rotation = Quaternion.Slerp(start, end, e);
			DOTween.Add(tw);
			return tw;
		}

		/// <summary>Moves to endValue in a straight line on X/Z while jumping numJumps times on Y.</summary>
		public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			// Each hop here is a sine arch drawn by one linear tweener wrapped in a sequence.
			// DOTween builds the hops from separate Y tweens with quadratic ease out and ease in.
			var jumps = Math.Max(1, numJumps);
			var tw = new Tweener { target = target, duration = duration, ease = Ease.Linear };
			var start = Vector3.zero;
			tw.startup = () => start = target.localPosition;
			tw.apply = e =>
			{
				var p = Lerp.V3(start, endValue, e);
				p.y += jumpPower * (float)Math.Abs(Math.Sin(Math.PI * jumps * e));
				target.localPosition = p;
			};
			DOTween.Add(tw);
			var s = DOTween.Sequence();
			s.target = target;
			return s.Append(tw);
		}

		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			return Lerp.Shake(target, () => target.localPosition, x => target.localPosition = x, duration, new Vector3(strength, strength, strength), vibrato, fadeOut);
		}

		public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			var t = target.transform;
			return Lerp.Shake(target, () => t.localPosition, x => t.localPosition = x, duration, new Vector3(strength, strength, strength), vibrato, fadeOut);
		}

		public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
		{
			return Lerp.F(target, () => target.fieldOfView, x => target.fieldOfView = x, endValue, duration);
		}

		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
		public static int DOComplete(this Component target) { return DOTween.Complete(target); }
		public static int DOPause(this Component target) { return DOTween.Pause(target); }
		public static int DOPlay(this Component target) { return DOTween.Play(target); }
		public static int DORestart(this Component target, bool includeDelay = true) { return DOTween.Restart(target, includeDelay); }
	}

	/// <summary>UI shortcuts (DOTweenModuleUI).</summary>
	public static class DOTweenModuleUI
	{
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Lerp.V2(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Lerp.F(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Lerp.F(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return Lerp.F(target, () => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return Lerp.C(target, () => target.color, x => target.color = x, endValue, duration);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Lerp.F(target, () => target.color.a, a =>
			{
				var c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration);
		}
	}

	/// <summary>DOTween Pro's TextMeshPro shortcuts.</summary>
	public static class ShortcutExtensionsTMPText
	{
		public static Tweener DOScale(this TMP_Text target, float endValue, float duration)
		{
			var t = target.transform;
			return Lerp.V3(target, () => t.localScale, x => t.localScale = x, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
		{
			return DOTweenModuleUI.DOFade(target, endValue, duration);
		}

		public static Tweener DOColor(this TMP_Text target, Color endValue, float duration)
		{
			return DOTweenModuleUI.DOColor(target, endValue, duration);
		}

		public static Tweener DOFontSize(this TMP_Text target, float endValue, float duration)
		{
			return Lerp.F(target, () => target.fontSize, x => target.fontSize = x, endValue, duration);
		}
	}
}
