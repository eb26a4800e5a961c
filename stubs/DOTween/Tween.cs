// Stand-in for DOTween (DG.Tweening): Tween, Tweener, Sequence, the DOTween manager, settings and control
// extensions. Tweens run on the frame loop (UnityEngine.EngineLoop.OnTick) on simulated time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo, Incremental }

	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	[Flags]
	public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash
	}

	/// <summary>A tween: delay, duration, loops, easing and callbacks; advanced by the DOTween manager.</summary>
	public abstract class Tween
	{
		public object target;
		public object id;
		public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
		public TweenCallback onStart;

		internal float delay;
		internal float delayElapsed;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal bool isIndependentUpdate;
		internal bool autoKill = true;
		internal bool isRelative;
		internal bool active = true;
		internal bool isPlaying = true;
		internal bool startupDone;
		internal bool onStartCalled;
		internal bool isComplete;
		internal float position;
		internal int completedLoops;
		internal bool inSequence;
		/// <summary>The tween whose OnComplete created this one (a pulse that restarts itself).</summary>
		internal Tween createdOnCompleteOf;

		/// <summary>Length of one loop.</summary>
		internal abstract float Duration { get; }

		/// <summary>Reads the start values (once, when the tween first starts).</summary>
		internal abstract void Startup();

		/// <summary>Puts the target at time t (0..Duration) of the given loop.</summary>
		internal abstract void ApplyTime(float t, int loopIndex);

		internal float FullLength => loops < 0 ? float.PositiveInfinity : delay + Duration * Math.Max(1, loops);

		internal bool TargetDestroyed()
		{
			var uo = target as UnityEngine.Object;
			return !ReferenceEquals(uo, null) && uo == null;
		}

		internal void EnsureStarted()
		{
			if (!startupDone)
			{
				startupDone = true;
				Startup();
			}
			if (!active) return;
			if (!onStartCalled)
			{
				onStartCalled = true;
				onStart?.Invoke();
			}
		}

		internal void ApplyLoop(float t, int loopIndex)
		{
			var backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
			ApplyTime(backwards ? Duration - t : t, loopIndex);
		}

		/// <summary>Advances by dt seconds (delay first), firing callbacks; kills itself at the end if autoKill.</summary>
		internal void Advance(float dt)
		{
			if (!active || !isPlaying || isComplete) return;
			if (delayElapsed < delay)
			{
				delayElapsed += dt;
				if (delayElapsed < delay) return;
				dt = delayElapsed - delay;
				delayElapsed = delay;
			}
			EnsureStarted();
			if (!active) return;
			position += dt;
			var finished = false;
			var steps = 0;
			var d = Duration;
			if (d <= 0f)
			{
				if (loops >= 0)
				{
					completedLoops = Math.Max(1, loops);
					finished = true;
					steps = 1;
				}
				position = 0f;
			}
			else
			{
				while (position >= d)
				{
					if (loops >= 0 && completedLoops + 1 >= Math.Max(1, loops))
					{
						completedLoops = Math.Max(1, loops);
						position = d;
						finished = true;
						steps++;
						break;
					}
					position -= d;
					completedLoops++;
					steps++;
				}
			}
			if (finished) ApplyLoop(d, completedLoops - 1);
			else ApplyLoop(position, completedLoops);
			onUpdate?.Invoke();
			if (steps > 0) onStepComplete?.Invoke();
			if (finished) Finish();
		}

		internal void Finish()
		{
			isComplete = true;
			isPlaying = false;
			var outer = DOTween.completing;
			DOTween.completing = this;
			try { onComplete?.Invoke(); }
			finally { DOTween.completing = outer; if (autoKill && !inSequence) DoKill(); }
		}

		/// <summary>Jumps to the end and fires OnComplete; no effect on infinite loops.</summary>
		internal void DoComplete()
		{
			if (!active || isComplete || loops < 0) return;
			delayElapsed = delay;
			EnsureStarted();
			if (!active) return;
			completedLoops = Math.Max(1, loops);
			position = Duration;
			ApplyLoop(Duration, completedLoops - 1);
			onUpdate?.Invoke();
			Finish();
		}

		internal void DoKill()
		{
			if (!active) return;
			active = false;
			isPlaying = false;
			DOTween.Remove(this);
			onKill?.Invoke();
		}

		internal void DoRestart(bool includeDelay)
		{
			if (!active) return;
			if (startupDone) ApplyLoop(0f, 0);
			position = 0f;
			completedLoops = 0;
			isComplete = false;
			if (includeDelay) delayElapsed = 0f;
			OnRestart();
			isPlaying = true;
		}

		internal virtual void OnRestart() { }

		internal void DoRewind()
		{
			if (!active) return;
			if (startupDone) ApplyLoop(0f, 0);
			position = 0f;
			completedLoops = 0;
			isComplete = false;
			delayElapsed = 0f;
			OnRestart();
			isPlaying = false;
		}
	}

	/// <summary>A tween from the target's start value to an end value, through getter/setter closures.</summary>
	public class Tweener : Tween
	{
		internal float duration;
		internal Action startup;
		internal Action<float> apply;

		internal override float Duration => duration;

		/// <summary>As DOTween's safe mode: a tween whose getter fails at startup (a null target) is killed.</summary>
		internal override void Startup()
		{
			try { startup?.Invoke(); }
			catch (Exception) { DoKill(); }
		}

		internal override void ApplyTime(float t, int loopIndex)
		{
			var x = duration <= 0f ? 1f : Mathf.Clamp01(t / duration);
			apply?.Invoke(EaseUtil.Evaluate(ease, x));
		}

		/// <summary>Builds and registers a tweener over a value reached by getter and setter.</summary>
		internal static Tweener Create<T>(object target, DG.Tweening.Core.DOGetter<T> getter, DG.Tweening.Core.DOSetter<T> setter,
			T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			var tw = new Tweener { target = target, duration = duration };
			var start = default(T);
			var end = endValue;
			tw.startup = () =>
			{
				start = getter();
				end = tw.isRelative && add != null ? add(start, endValue) : endValue;
			};
			tw.apply = e => setter(lerp(start, end, e));
			DOTween.Add(tw);
			return tw;
		}
	}

	/// <summary>A timeline of tweens, intervals and callbacks.</summary>
	public sealed class Sequence : Tween
	{
		private class Item
		{
			public float start;
			public Tween tween;
			public TweenCallback callback;
			public bool done;
		}

		private readonly List<Item> _items = new List<Item>();
		private float _duration;
		private int _lastLoop = -1;

		internal override float Duration => _duration;

		internal Sequence() { ease = Ease.Linear; }

		internal override void Startup() { }

		internal override void OnRestart()
		{
			foreach (var item in _items) item.done = false;
			_lastLoop = -1;
		}

		internal override void ApplyTime(float t, int loopIndex)
		{
			if (loopIndex != _lastLoop)
			{
				if (_lastLoop >= 0)
					foreach (var item in _items) item.done = false;
				_lastLoop = loopIndex;
			}
			foreach (var item in _items)
			{
				if (!active) return;
				if (item.callback != null)
				{
					if (!item.done && t >= item.start)
					{
						item.done = true;
						item.callback();
					}
					continue;
				}
				var tw = item.tween;
				var local = t - item.start - tw.delay;
				if (local < 0f)
				{
					if (tw.startupDone && tw.active) tw.ApplyLoop(0f, 0);
					continue;
				}
				tw.EnsureStarted();
				if (!tw.active) continue;
				var d = tw.Duration;
				var n = Math.Max(1, tw.loops);
				if (d <= 0f || local >= d * n)
				{
					tw.ApplyLoop(d, n - 1);
					tw.onUpdate?.Invoke();
					if (!item.done)
					{
						item.done = true;
						tw.onStepComplete?.Invoke();
						tw.onComplete?.Invoke();
					}
				}
				else
				{
					var loop = (int)(local / d);
					tw.ApplyLoop(local - loop * d, loop);
					tw.onUpdate?.Invoke();
				}
			}
		}

		private void Take(Tween t)
		{
			t.inSequence = true;
			t.autoKill = false;
			DOTween.Remove(t);
		}

		private void Grow(float end)
		{
			if (end > _duration) _duration = end;
		}

		internal Sequence DoInsert(float atPosition, Tween t)
		{
			Take(t);
			_items.Add(new Item { start = atPosition, tween = t });
			Grow(atPosition + t.FullLength);
			return this;
		}

		private float _lastAppendStart;

		internal Sequence DoAppend(Tween t)
		{
			_lastAppendStart = _duration;
			return DoInsert(_duration, t);
		}

		internal Sequence DoJoin(Tween t)
		{
			return DoInsert(_lastAppendStart, t);
		}

		internal Sequence DoPrepend(Tween t)
		{
			var shift = t.FullLength;
			foreach (var item in _items) item.start += shift;
			_duration += shift;
			Take(t);
			_items.Insert(0, new Item { start = 0f, tween = t });
			_lastAppendStart = 0f;
			return this;
		}

		internal Sequence DoInsertCallback(float atPosition, TweenCallback callback)
		{
			_items.Add(new Item { start = atPosition, callback = callback });
			Grow(atPosition);
			return this;
		}

		internal Sequence DoAppendInterval(float interval)
		{
			_lastAppendStart = _duration;
			_duration += interval;
			return this;
		}
	}

	/// <summary>The tween manager: holds the running tweens and advances them once per frame.</summary>
	public static class DOTween
	{
		private static readonly List<Tween> _tweens = new List<Tween>();
		private static bool _hooked;

		/// <summary>Hooks the manager to the frame loop (again after an EngineLoop.Reset cleared it).</summary>
		private static void Hook()
		{
			if (_hooked) return;
			_hooked = true;
			EngineLoop.OnTick += Tick;
			EngineLoop.AddBusyCheck(IsBusy);
		}

		/// <summary>Forgets every tween at once, firing no callbacks (the frame loop's reset calls it).</summary>
		public static void Clear(bool destroy = false)
		{
			// The destroy argument is ignored in this stub: only the tween list is emptied. In
			// DOTween, destroy true also destroys its manager object and resets its settings.
			foreach (var t in _tweens) t.active = false;
			_tweens.Clear();
		}

		/// <summary>The tween whose OnComplete is running.</summary>
		internal static Tween completing;

		internal static void Add(Tween t)
		{
			Hook();
			t.createdOnCompleteOf = completing;
			_tweens.Add(t);
		}

		internal static void Remove(Tween t)
		{
			_tweens.Remove(t);
		}

		private static bool IsBusy()
		{
			foreach (var t in _tweens)
			{
				if (!t.active || !t.isPlaying || t.isComplete || t.loops < 0) continue;
				// A tween its own target's OnComplete started again loops for ever, like an infinite loop.
				if (t.createdOnCompleteOf != null && Equals(t.createdOnCompleteOf.target, t.target)) continue;
				if (!t.isIndependentUpdate && Time.timeScale <= 0f) continue;
				return true;
			}
			return false;
		}

		private static void Tick()
		{
			var scaled = Time.deltaTime;
			var unscaled = EngineLoop.FrameTime;
			foreach (var t in _tweens.ToArray())
			{
				if (!t.active) continue;
				if (t.TargetDestroyed())
				{
					t.active = false;
					_tweens.Remove(t);
					continue;
				}
				// As DOTween's safe mode: an exception in a callback is logged as a warning and the other tweens still run.
				try { t.Advance(t.isIndependentUpdate ? unscaled : scaled); }
				catch (Exception e) { Debug.LogWarning(e); }
			}
		}

		private static List<Tween> Find(object targetOrId)
		{
			var list = new List<Tween>();
			foreach (var t in _tweens)
				if (t.active && (Equals(t.target, targetOrId) || (t.id != null && Equals(t.id, targetOrId))))
					list.Add(t);
			return list;
		}

		public static Tweener To(DG.Tweening.Core.DOGetter<float> getter, DG.Tweening.Core.DOSetter<float> setter, float endValue, float duration)
		{
			return Tweener.Create(null, getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b);
		}

		public static Tweener To(DG.Tweening.Core.DOGetter<int> getter, DG.Tweening.Core.DOSetter<int> setter, int endValue, float duration)
		{
			return Tweener.Create(null, getter, setter, endValue, duration, (a, b, e) => (int)Math.Round(a + (b - a) * (double)e), (a, b) => a + b);
		}

		public static Tweener To(DG.Tweening.Core.DOGetter<Vector3> getter, DG.Tweening.Core.DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Tweener.Create(null, getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
		}

		public static Sequence Sequence()
		{
			var s = new Sequence();
			Add(s);
			return s;
		}

		public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
		{
			foreach (var t in Find(targetOrId))
				if (!alsoCheckIfIsPlaying || t.isPlaying) return true;
			return false;
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			var list = Find(targetOrId);
			foreach (var t in list)
			{
				if (complete) t.DoComplete();
				t.DoKill();
			}
			return list.Count;
		}

		public static int KillAll(bool complete = false)
		{
			var list = _tweens.ToArray();
			foreach (var t in list)
			{
				if (complete) t.DoComplete();
				t.DoKill();
			}
			return list.Length;
		}

		public static int Complete(object targetOrId)
		{
			var list = Find(targetOrId);
			foreach (var t in list) t.DoComplete();
			return list.Count;
		}

		public static int Pause(object targetOrId)
		{
			var list = Find(targetOrId);
			foreach (var t in list) t.isPlaying = false;
			return list.Count;
		}

		public static int Play(object targetOrId)
		{
			var list = Find(targetOrId);
			foreach (var t in list) t.isPlaying = true;
			return list.Count;
		}

		public static int Restart(object targetOrId, bool includeDelay = true)
		{
			var list = Find(targetOrId);
			foreach (var t in list) t.DoRestart(includeDelay);
			return list.Count;
		}
	}

	/// <summary>Settings chained on a tween (DOTween's TweenSettingsExtensions).</summary>
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.isIndependentUpdate = isIndependentUpdate; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; } return t; }
		public static T SetAutoKill<T>(this T t) where T : Tween { if (t != null) t.autoKill = true; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
		public static T SetRelative<T>(this T t) where T : Tween { if (t != null) t.isRelative = true; return t; }
		public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { if (t != null) t.isRelative = isRelative; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
		public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
		public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPause = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }

		public static Sequence Append(this Sequence s, Tween t) { return s.DoAppend(t); }
		public static Sequence Join(this Sequence s, Tween t) { return s.DoJoin(t); }
		public static Sequence Prepend(this Sequence s, Tween t) { return s.DoPrepend(t); }
		public static Sequence Insert(this Sequence s, float atPosition, Tween t) { return s.DoInsert(atPosition, t); }
		public static Sequence AppendInterval(this Sequence s, float interval) { return s.DoAppendInterval(interval); }
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s.DoInsertCallback(s.Duration, callback); }
		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { return s.DoInsertCallback(atPosition, callback); }
	}

	/// <summary>Control calls on a tween (DOTween's TweenExtensions).</summary>
	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active && !t.isPlaying)
			{
				t.isPlaying = true;
				t.onPlay?.Invoke();
			}
			return t;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.isPlaying)
			{
				t.isPlaying = false;
				t.onPause?.Invoke();
			}
			return t;
		}

		public static void TogglePause(this Tween t) { if (t != null && t.isPlaying) t.Pause(); else t.Play(); }
		public static void Restart(this Tween t, bool includeDelay = true) { t?.DoRestart(includeDelay); }
		/// <summary>
		/// This stub ignores includeDelay and always resets the elapsed delay. In DOTween,
		/// includeDelay false rewinds without replaying the delay.
		/// </summary>
		public static void Rewind(this Tween t, bool includeDelay = true) { t?.DoRewind(); }
		public static void Complete(this Tween t) { t?.DoComplete(); }
		/// <summary>
		/// This stub ignores withCallbacks, so a sequence's internal callbacks fire as they do with
		/// the other overload. In DOTween, false skips them.
		/// </summary>
		public static void Complete(this Tween t, bool withCallbacks) { t?.DoComplete(); }

		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null) return;
			if (complete) t.DoComplete();
			t.DoKill();
		}

		public static bool IsActive(this Tween t) { return t != null && t.active; }
		public static bool IsPlaying(this Tween t) { return t != null && t.active && t.isPlaying; }
		public static bool IsComplete(this Tween t) { return t != null && t.isComplete; }
		/// <summary>
		/// For a tween with infinite loops (-1), this stub returns one loop's length. DOTween
		/// returns infinity when includeLoops is true. The delay is left out in both.
		/// </summary>
		public static float Duration(this Tween t, bool includeLoops = true) { return t == null ? 0f : includeLoops && t.loops > 1 ? t.Duration * t.loops : t.Duration; }

		/// <summary>A yield instruction that waits until the tween is killed or complete.</summary>
		public static CustomYieldInstruction WaitForCompletion(this Tween t) { return new WaitForTween(t); }

		private sealed class WaitForTween : CustomYieldInstruction
		{
			private readonly Tween _t;
			public WaitForTween(Tween t) { _t = t; }
			public override bool keepWaiting => _t != null && _t.active && !_t.isComplete;
		}
	}

	/// <summary>Easing curves (the standard Penner formulas).</summary>
	internal static class EaseUtil
	{
		private const float Overshoot = 1.70158f;

		internal static float Evaluate(Ease ease, float x)
		{
			const float pi = (float)Math.PI;
			switch (ease)
			{
				case Ease.Linear: return x;
				case Ease.InSine: return 1f - (float)Math.Cos(x * pi / 2f);
				case Ease.OutSine: return (float)Math.Sin(x * pi / 2f);
				case Ease.InOutSine: return -((float)Math.Cos(pi * x) - 1f) / 2f;
				case Ease.InQuad: return x * x;
				case Ease.Unset:
				case Ease.OutQuad: return 1f - (1f - x) * (1f - x);
				case Ease.InOutQuad: return x < 0.5f ? 2f * x * x : 1f - (float)Math.Pow(-2f * x + 2f, 2) / 2f;
				case Ease.InCubic: return x * x * x;
				case Ease.OutCubic: return 1f - (float)Math.Pow(1f - x, 3);
				case Ease.InOutCubic: return x < 0.5f ? 4f * x * x * x : 1f - (float)Math.Pow(-2f * x + 2f, 3) / 2f;
				case Ease.InQuart: return x * x * x * x;
				case Ease.OutQuart: return 1f - (float)Math.Pow(1f - x, 4);
				case Ease.InOutQuart: return x < 0.5f ? 8f * x * x * x * x : 1f - (float)Math.Pow(-2f * x + 2f, 4) / 2f;
				case Ease.InQuint: return x * x * x * x * x;
				case Ease.OutQuint: return 1f - (float)Math.Pow(1f - x, 5);
				case Ease.InOutQuint: return x < 0.5f ? 16f * x * x * x * x * x : 1f - (float)Math.Pow(-2f * x + 2f, 5) / 2f;
				case Ease.InExpo: return x <= 0f ? 0f : (float)Math.Pow(2, 10f * x - 10f);
				case Ease.OutExpo: return x >= 1f ? 1f : 1f - (float)Math.Pow(2, -10f * x);
				case Ease.InOutExpo:
					if (x <= 0f) return 0f;
					if (x >= 1f) return 1f;
					return x < 0.5f ? (float)Math.Pow(2, 20f * x - 10f) / 2f : (2f - (float)Math.Pow(2, -20f * x + 10f)) / 2f;
				case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - x * x);
				case Ease.OutCirc: return (float)Math.Sqrt(1f - (x - 1f) * (x - 1f));
				case Ease.InOutCirc:
					return x < 0.5f ? (1f - (float)Math.Sqrt(1f - 4f * x * x)) / 2f : ((float)Math.Sqrt(1f - (float)Math.Pow(-2f * x + 2f, 2)) + 1f) / 2f;
				case Ease.InElastic:
					if (x <= 0f || x >= 1f) return x <= 0f ? 0f : 1f;
					return -(float)Math.Pow(2, 10f * x - 10f) * (float)Math.Sin((x * 10f - 10.75f) * (2f * pi / 3f));
				case Ease.OutElastic:
					if (x <= 0f || x >= 1f) return x <= 0f ? 0f : 1f;
					return (float)Math.Pow(2, -10f * x) * (float)Math.Sin((x * 10f - 0.75f) * (2f * pi / 3f)) + 1f;
				case Ease.InOutElastic:
					if (x <= 0f || x >= 1f) return x <= 0f ? 0f : 1f;
					return x < 0.5f
						? -((float)Math.Pow(2, 20f * x - 10f) * (float)Math.Sin((20f * x - 11.125f) * (2f * pi / 4.5f))) / 2f
						: (float)Math.Pow(2, -20f * x + 10f) * (float)Math.Sin((20f * x - 11.125f) * (2f * pi / 4.5f)) / 2f + 1f;
				case Ease.InBack: return (Overshoot + 1f) * x * x * x - Overshoot * x * x;
				case Ease.OutBack: return 1f + (Overshoot + 1f) * (float)Math.Pow(x - 1f, 3) + Overshoot * (float)Math.Pow(x - 1f, 2);
				case Ease.InOutBack:
				{
					const float c2 = Overshoot * 1.525f;
					return x < 0.5f
						? (float)Math.Pow(2f * x, 2) * ((c2 + 1f) * 2f * x - c2) / 2f
						: ((float)Math.Pow(2f * x - 2f, 2) * ((c2 + 1f) * (x * 2f - 2f) + c2) + 2f) / 2f;
				}
				case Ease.InBounce: return 1f - OutBounce(1f - x);
				case Ease.OutBounce: return OutBounce(x);
				case Ease.InOutBounce: return x < 0.5f ? (1f - OutBounce(1f - 2f * x)) / 2f : (1f + OutBounce(2f * x - 1f)) / 2f;
				// In this stub, Flash, InFlash, OutFlash and InOutFlash fall to this default and
				// run linearly. DOTween shapes them as flashing curves.
				default: return x;
			}
		}

		private static float OutBounce(float x)
		{
			const float n1 = 7.5625f, d1 = 2.75f;
			if (x < 1f / d1) return n1 * x * x;
			if (x < 2f / d1) return n1 * (x -= 1.5f / d1) * x + 0.75f;
			if (x < 2.5f / d1) return n1 * (x -= 2.25f / d1) * x + 0.9375f;
			return n1 * (x -= 2.625f / d1) * x + 0.984375f;
		}
	}
}
