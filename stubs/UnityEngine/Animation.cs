// Stand-in for Unity: legacy Animation and Animator, and AudioSource — they keep their clips, states and parameters and count play time on game time; nothing moves or sounds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class Motion : Object { }

	/// <summary>Length and frame rate come from the asset in the engine; there are no assets here (0 s, 60 fps).</summary>
	public sealed class AnimationClip : Motion
	{
		public float length { get; }
		public float frameRate { get; } = 60f;
	}

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference exists) => exists != null;
	}

	/// <summary>A clip's playing state in an Animation; its time runs on game time while enabled, at speed.</summary>
	[Serializable]
	public sealed class AnimationState : TrackedReference
	{
		internal AnimationClip clip;
		float _time, _at, _speed = 1f;
		bool _enabled;

		public string name { get; internal set; }
		public float length => clip.length;
		public float weight { get; set; }

		public float time
		{
			get { return _enabled ? _time + (Time.time - _at) * _speed : _time; }
			set { _time = value; _at = Time.time; }
		}

		public float normalizedTime { set { time = value * length; } }

		public float speed { set { time = time; _speed = value; } }

		public bool enabled { set { time = time; _enabled = value; } }

		internal bool playing => _enabled && time < length;
	}

	/// <summary>Plays a clip once: it is playing until its length has passed in game time. Sample applies nothing (no curves here).</summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		/// <summary>The default clip, played by Play().</summary>
		public AnimationClip clip { get; set; }

		public bool playAutomatically { get; set; } = true;

		public bool isPlaying => states.Any(s => s.playing);

		/// <summary>The state of the clip of that name (the default clip counts too), or null.</summary>
		public AnimationState this[string name]
		{
			get
			{
				var state = states.Find(s => s.name == name);
				if (state == null && clip != null && clip.name == name) AddClip(clip, name);
				return states.Find(s => s.name == name);
			}
		}

		public bool Play() => clip != null && Play(clip.name);

		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);

		public bool Play(string animation, PlayMode mode)
		{
			var state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (var s in states) s.enabled = false;
			state.time = 0f;
			state.weight = 1f;
			state.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (var s in states) { s.enabled = false; s.time = 0f; }
		}

		public void Rewind()
		{
			foreach (var s in states) s.time = 0f;
		}

		public void Sample() { }

		public AnimationClip GetClip(string name) => states.Find(s => s.name == name)?.clip;

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clip = clip, name = newName });
		}

		public int GetClipCount() => states.Count;

		public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();
	}

	/// <summary>Holds its parameters and triggers; with no controller asset it is in no state (length 0, no name).</summary>
	public class Animator : Behaviour
	{
		Dictionary<int, float> floats = new Dictionary<int, float>();
		Dictionary<int, int> integers = new Dictionary<int, int>();
		Dictionary<int, bool> triggers = new Dictionary<int, bool>();

		/// <summary>The id of a parameter or state name (FNV-1a).</summary>
		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char ch in name) hash = (hash ^ ch) * 16777619;
			return (int)hash;
		}

		public void SetTrigger(string name) => SetTrigger(StringToHash(name));
		public void SetTrigger(int id) => triggers[id] = true;
		public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
		public void ResetTrigger(int id) => triggers.Remove(id);
		public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
		public float GetFloat(string name) => floats.TryGetValue(StringToHash(name), out var v) ? v : 0f;
		public void SetInteger(string name, int value) => integers[StringToHash(name)] = value;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

		/// <summary>Without a controller no transition runs: false, and the next state is empty.</summary>
		public bool IsInTransition(int layerIndex) => false;
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

		/// <summary>Nothing plays without a controller, so there is nothing to stop.</summary>
		public void Stop() { }
	}

	public struct AnimatorStateInfo
	{
		int nameHash;

		public float length => 0f;

		public bool IsName(string name) => nameHash != 0 && nameHash == Animator.StringToHash(name);
	}

	/// <summary>Values between its keys (set in the asset in the engine), joined by straight lines (0 with no keys).</summary>
	[Serializable]
	public class AnimationCurve
	{
		List<KeyValuePair<float, float>> keys = new List<KeyValuePair<float, float>>();

		public float Evaluate(float time)
		{
			if (keys.Count == 0) return 0f;
			if (time <= keys[0].Key) return keys[0].Value;
			for (int i = 1; i < keys.Count; i++)
				if (time <= keys[i].Key)
					return Mathf.Lerp(keys[i - 1].Value, keys[i].Value, (time - keys[i - 1].Key) / (keys[i].Key - keys[i - 1].Key));
			return keys[keys.Count - 1].Value;
		}
	}

	/// <summary>Length comes from the asset in the engine; there are no assets here (0 s).</summary>
	public sealed class AudioClip : Object
	{
		public float length { get; }
	}

	/// <summary>Holds its clip and settings; it is playing until the clip's length has passed in game time (always, if looping). No sound is made.</summary>
	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
		}

		public void Stop() => playing = false;
	}
}
