// Stands in for UnityEngine's audio: AudioSource, AudioClip, AudioListener and UnityEngine.Audio's AudioMixer,
// AudioMixerGroup, AudioMixerSnapshot. Headless: no sound; a source counts as playing for its clip's length on the
// simulated clock, and a mixer holds its parameter values.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;
	}

	public class AudioSource : Behaviour
	{
		bool _playing;
		float _startedAt;

		public AudioClip clip { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		/// <summary>
		/// Holds whatever is set and does not advance with playback, unlike Unity's playback
		/// position.
		/// </summary>
		public float time { get; set; }

		public bool isPlaying
		{
			get
			{
				if (!_playing) return false;
				if (loop) return true;
				float length = clip != null ? clip.length : 0f;
				if (Time.time - _startedAt < length / Math.Max(0.0001f, Math.Abs(pitch))) return true;
				_playing = false;
				return false;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			_playing = true;
			_startedAt = Time.time;
		}

		public void Play(ulong delay) { Play(); }
		/// <summary>
		/// The delay is ignored here and the clip starts at once; Unity waits out the delay first.
		/// </summary>
		public void PlayDelayed(float delay) { Play(); }
		/// <summary>
		/// Does nothing in this stub, while Unity plays the clip once through this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { _playing = false; }
		public void Pause() { _playing = false; }
		public void UnPause() { if (clip != null) _playing = true; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		public AudioMixerGroup() { }
		public AudioMixer audioMixer { get; internal set; }
		internal string path = "";
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixerSnapshot() { }
		public AudioMixer audioMixer { get; internal set; }
		/// <summary>
		/// Does nothing here; Unity moves the mixer's values toward this snapshot over timeToReach.
		/// </summary>
		public void TransitionTo(float timeToReach) { }
	}

	public class AudioMixer : Object
	{
		/// <summary>The asset's group tree as paths ("Master", "Master/Music", ...). A blank mixer has only "Master".</summary>
		public string[] GroupPaths = { "Master" };

		/// <summary>The asset's snapshot names.</summary>
		public string[] SnapshotNames = { "Snapshot" };

		[NonSerialized] readonly Dictionary<string, float> _values = new Dictionary<string, float>();
		[NonSerialized] List<AudioMixerGroup> _groups;
		[NonSerialized] List<AudioMixerSnapshot> _snapshots;

		public AudioMixer() { }

		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		public bool SetFloat(string name, float value)
		{
			_values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);

		public bool ClearFloat(string name) => _values.Remove(name);

		/// <summary>The groups whose path contains subPath (case-insensitive), in tree order.</summary>
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			if (_groups == null)
			{
				_groups = new List<AudioMixerGroup>();
				foreach (string p in GroupPaths ?? new string[0])
				{
					int slash = p.LastIndexOf('/');
					_groups.Add(new AudioMixerGroup { audioMixer = this, path = p, name = slash >= 0 ? p.Substring(slash + 1) : p });
				}
			}
			var result = new List<AudioMixerGroup>();
			foreach (AudioMixerGroup g in _groups)
				if (string.IsNullOrEmpty(subPath) || g.path.IndexOf(subPath, StringComparison.OrdinalIgnoreCase) >= 0) result.Add(g);
			return result.ToArray();
		}

		public AudioMixerSnapshot FindSnapshot(string name)
		{
			if (_snapshots == null)
			{
				_snapshots = new List<AudioMixerSnapshot>();
				foreach (string s in SnapshotNames ?? new string[0])
					_snapshots.Add(new AudioMixerSnapshot { audioMixer = this, name = s });
			}
			return _snapshots.Find(s => s.name == name);
		}

		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
	}
}
