// Stands in for UnityEngine's animation and effects components: Animator (+AnimatorStateInfo, RuntimeAnimatorController),
// Animation, AnimationClip, AnimationCurve, ParticleSystem. Headless: nothing moves; each holds the state it was given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController() { }
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public class AnimationClip : Object
	{
		public AnimationClip() { }
		public float length { get; set; }
		public bool legacy { get; set; }
		public float frameRate { get; set; } = 60f;
	}

	public struct AnimatorStateInfo
	{
		internal int m_Name;
		internal float m_NormalizedTime;

		/// <summary>
		/// Both hashes come from the one number given to Play in this stub. In Unity the full path
		/// hash covers the layer and state path, so it differs from the short name hash.
		/// </summary>
		public int fullPathHash => m_Name;
		public int shortNameHash => m_Name;
		public float normalizedTime => m_NormalizedTime;
		public float length => 0f;
		public bool IsName(string name) => Animator.StringToHash(name) == m_Name;
	}

	public class Animator : Behaviour
	{
		// Parameters and states are run-time state: a copy starts from the defaults, as in Unity.
		[NonSerialized] readonly Dictionary<int, object> _params = new Dictionary<int, object>();
		[NonSerialized] readonly Dictionary<int, AnimatorStateInfo> _states = new Dictionary<int, AnimatorStateInfo>();

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public int layerCount => 1;

		/// <summary>A stable 32-bit hash of a state or parameter name (FNV-1a).</summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
				return (int)h;
			}
		}

		T Get<T>(int id) => _params.TryGetValue(id, out object v) && v is T t ? t : default;

		public void SetBool(string name, bool value) { _params[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { _params[id] = value; }
		public bool GetBool(string name) => Get<bool>(StringToHash(name));
		public bool GetBool(int id) => Get<bool>(id);
		public void SetFloat(string name, float value) { _params[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { _params[id] = value; }
		/// <summary>
		/// Sets the value at once, ignoring dampTime and deltaTime; Unity moves the parameter
		/// toward the value over those times.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public float GetFloat(string name) => Get<float>(StringToHash(name));
		public float GetFloat(int id) => Get<float>(id);
		public void SetInteger(string name, int value) { _params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { _params[id] = value; }
		public int GetInteger(string name) => Get<int>(StringToHash(name));
		public int GetInteger(int id) => Get<int>(id);

		/// <summary>A trigger stays set until reset: no state machine runs here to consume it.</summary>
		public void SetTrigger(string name) { _params[StringToHash(name)] = true; }
		public void SetTrigger(int id) { _params[id] = true; }
		public void ResetTrigger(string name) { _params.Remove(StringToHash(name)); }
		public void ResetTrigger(int id) { _params.Remove(id); }

		public void Play(string stateName) => Play(StringToHash(stateName), -1, 0f);
		public void Play(string stateName, int layer) => Play(StringToHash(stateName), layer, 0f);
		public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
		public void Play(int stateNameHash) => Play(stateNameHash, -1, 0f);
		public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, 0f);

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			_states[layer < 0 ? 0 : layer] = new AnimatorStateInfo { m_Name = stateNameHash, m_NormalizedTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime };
		}

		/// <summary>
		/// Jumps straight to the state and ignores transitionDuration, while Unity blends into it
		/// over that time.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
		public void CrossFade(string stateName, float transitionDuration, int layer) => Play(stateName, layer);

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return _states.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : default;
		}

		public void Rebind() { _params.Clear(); _states.Clear(); }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying => false;

		/// <summary>Starts the default clip; true when there is one. No time passes in it headless.</summary>
		public bool Play() => clip != null;
		/// <summary>
		/// Gives true for any non-empty name in this stub; Unity gives false when no clip of that
		/// name can be played.
		/// </summary>
		public bool Play(string animation) => !string.IsNullOrEmpty(animation);
		public void Stop() { }
		public void Stop(string name) { }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

		public int length => keys.Length;

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		/// <summary>
		/// Adds a key even where one already has the same time, and gives the first such index.
		/// Unity adds nothing there and gives -1.
		/// </summary>
		public int AddKey(float time, float value)
		{
			var list = new List<Keyframe>(keys) { new Keyframe(time, value) };
			list.Sort((a, b) => a.time.CompareTo(b.time));
			keys = list.ToArray();
			return list.FindIndex(k => k.time == time);
		}

		/// <summary>Cubic Hermite between the keys around the time, clamped at the ends.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time) return last.value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time > b.time) continue;
				float dt = b.time - a.time;
				if (dt <= 0f) return b.value;
				float t = (time - a.time) / dt;
				float t2 = t * t, t3 = t2 * t;
				return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
					+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
			}
			return last.value;
		}
	}

	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

	public class ParticleSystem : Component
	{
		bool _playing;
		bool _paused;
		int _particleCount;

		public bool isPlaying => _playing && !_paused;
		public bool isPaused => _paused;
		public bool isStopped => !_playing;
		public bool isEmitting => _playing && !_paused;
		public int particleCount => _particleCount;

		MainModule _main;
		public MainModule main => _main ?? (_main = new MainModule());

		EmissionModule _emission;
		public EmissionModule emission => _emission ?? (_emission = new EmissionModule());

		public void Play() { Play(true); }
		public void Play(bool withChildren) { _playing = true; _paused = false; }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { if (_playing) _paused = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { _playing = false; _paused = false; }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { Stop(withChildren); if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) _particleCount = 0; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { _particleCount = 0; }
		public void Emit(int count) { _particleCount += Math.Max(0, count); }
		/// <summary>
		/// Does nothing in this stub; Unity advances the system by t seconds.
		/// </summary>
		public void Simulate(float t) { }
		public bool IsAlive() => _playing || _particleCount > 0;

		[Serializable]
		public class MainModule
		{
			public float duration { get; set; } = 5f;
			public bool loop { get; set; } = true;
			public bool playOnAwake { get; set; } = true;
			public float startDelay { get; set; }
			public float startLifetime { get; set; } = 5f;
			public float startSpeed { get; set; } = 5f;
			public float startSize { get; set; } = 1f;
			public Color startColor { get; set; } = Color.white;
			public float simulationSpeed { get; set; } = 1f;
			public int maxParticles { get; set; } = 1000;
		}

		[Serializable]
		public class EmissionModule
		{
			public bool enabled { get; set; } = true;
			public float rateOverTime { get; set; } = 10f;
		}
	}
}
