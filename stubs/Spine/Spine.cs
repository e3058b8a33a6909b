// Stand-in for the Spine runtime: skeleton data with its animations, and the AnimationState that plays them on tracks, raising start, event and complete.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
	/// <summary>
	/// A list whose array and count are open to callers.
	/// </summary>
	public class ExposedList<T> : IEnumerable<T>
	{
		public T[] Items = new T[4];
		public int Count;

		public void Add(T item)
		{
			if (Count == Items.Length)
			{
				Array.Resize(ref Items, Count * 2);
			}
			Items[Count++] = item;
		}

		public IEnumerator<T> GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
			{
				yield return Items[i];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// A skeleton's setup: empty here until animations and bones are added, as no skeleton file is loaded.
	/// </summary>
	public class SkeletonData
	{
		public ExposedList<Animation> animations = new ExposedList<Animation>();
		public ExposedList<BoneData> bones = new ExposedList<BoneData>();

		public ExposedList<Animation> Animations
		{
			get { return animations; }
		}

		public ExposedList<BoneData> Bones
		{
			get { return bones; }
		}

		/// <summary>
		/// Null if there is none of that name.
		/// </summary>
		public Animation FindAnimation(string animationName)
		{
			foreach (Animation animation in animations)
			{
				if (animation.name == animationName)
				{
					return animation;
				}
			}
			return null;
		}
	}

	public class BoneData
	{
		public string name;

		public string Name
		{
			get { return name; }
		}
	}

	public class EventData
	{
		public string name;
	}

	public class Event
	{
		public EventData Data { get; }
	}

	/// <summary>
	/// Its timelines set the skeleton and fire the events keyed between two times.
	/// </summary>
	public class Animation
	{
		public string name;
		public float duration;
		public ExposedList<Timeline> timelines;

		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// A looping animation wraps both times into its duration.
		/// </summary>
		public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events)
		{
			if (loop && duration != 0)
			{
				time %= duration;
				if (lastTime > 0)
				{
					lastTime %= duration;
				}
			}
			foreach (Timeline timeline in timelines)
			{
				timeline.Apply(skeleton, lastTime, time, events, 1);
			}
		}
	}

	public class Skeleton
	{
		public SkeletonData data;
		string _skin;

		public Skeleton(SkeletonData data)
		{
			this.data = data;
		}

		public SkeletonData Data
		{
			get { return data; }
		}

		public float R { get; set; } = 1;

		public float G { get; set; } = 1;

		public float B { get; set; } = 1;

		public float A { get; set; } = 1;

		public void SetSkin(string skinName)
		{
			_skin = skinName;
		}
	}

	public class AtlasPage
	{
	}

	public class AnimationStateData
	{
		public SkeletonData skeletonData;

		public AnimationStateData(SkeletonData skeletonData)
		{
			this.skeletonData = skeletonData;
		}

		/// <summary>
		/// Seconds two animations blend; a queued animation starts that much before the one before it ends.
		/// </summary>
		public float DefaultMix { get; set; }
	}

	/// <summary>
	/// An animation playing, or queued, on a track.
	/// </summary>
	public class TrackEntry
	{
		internal Animation animation;
		internal TrackEntry next;
		internal bool loop;
		internal float delay;
		internal float time;
		internal float lastTime = -1;
		internal float endTime;

		public float Time
		{
			get { return time; }
			set { time = value; }
		}

		public float EndTime
		{
			get { return endTime; }
		}

		/// <summary>
		/// The animation's name.
		/// </summary>
		public override string ToString()
		{
			return animation == null ? "<none>" : animation.name;
		}
	}

	/// <summary>
	/// Plays animations on tracks: Update moves them on by the frame's time, Apply poses the skeleton and raises
	/// the events they passed. Start is raised when an entry becomes current, Complete when it reaches its end
	/// (each loop, for looping ones); then the next queued entry takes over, or a non-looping one is cleared.
	/// </summary>
	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);

		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;

		public event EventDelegate Event;

		public event CompleteDelegate Complete;

		readonly ExposedList<TrackEntry> _tracks = new ExposedList<TrackEntry>();
		readonly ExposedList<Event> _events = new ExposedList<Event>();

		public AnimationState(AnimationStateData data)
		{
			Data = data;
		}

		public AnimationStateData Data { get; private set; }

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < _tracks.Count ? _tracks.Items[trackIndex] : null;
		}

		public void ClearTrack(int trackIndex)
		{
			if (trackIndex < _tracks.Count)
			{
				_tracks.Items[trackIndex] = null;
			}
		}

		/// <summary>
		/// Replaces the track's animation and anything queued after it.
		/// </summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return SetAnimation(trackIndex, Find(animationName), loop);
		}

		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			var entry = new TrackEntry { animation = animation, loop = loop, endTime = animation.duration };
			Expand(trackIndex);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			return AddAnimation(trackIndex, Find(animationName), loop, delay);
		}

		/// <summary>
		/// Queues it after the track's last entry; a delay of 0 or less counts from that entry's end (less the mix).
		/// </summary>
		public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
		{
			var entry = new TrackEntry { animation = animation, loop = loop, endTime = animation.duration };
			Expand(trackIndex);
			TrackEntry last = _tracks.Items[trackIndex];
			if (last != null)
			{
				while (last.next != null)
				{
					last = last.next;
				}
				last.next = entry;
			}
			else
			{
				_tracks.Items[trackIndex] = entry;
			}
			if (delay <= 0)
			{
				delay = last == null ? 0 : delay + last.endTime - Data.DefaultMix;
			}
			entry.delay = delay;
			return entry;
		}

		public void Update(float delta)
		{
			for (int i = 0; i < _tracks.Count; i++)
			{
				TrackEntry current = _tracks.Items[i];
				if (current == null)
				{
					continue;
				}
				float time = current.time + delta;
				float endTime = current.endTime;
				current.time = time;
				if (current.loop ? current.lastTime % endTime > time % endTime : current.lastTime < endTime && time >= endTime)
				{
					if (Complete != null)
					{
						Complete(this, i, endTime > 0 ? (int)(time / endTime) : 1);
					}
				}
				TrackEntry next = current.next;
				if (next != null)
				{
					next.time = current.lastTime - next.delay;
					if (next.time >= 0)
					{
						SetCurrent(i, next);
					}
				}
				else if (!current.loop && current.lastTime >= current.endTime)
				{
					ClearTrack(i);
				}
			}
		}

		public void Apply(Skeleton skeleton)
		{
			for (int i = 0; i < _tracks.Count; i++)
			{
				TrackEntry current = _tracks.Items[i];
				if (current == null)
				{
					continue;
				}
				_events.Count = 0;
				float time = current.loop ? current.time : Math.Min(current.time, current.endTime);
				current.animation.Apply(skeleton, current.lastTime, time, current.loop, _events);
				foreach (Event e in _events)
				{
					if (Event != null)
					{
						Event(this, i, e);
					}
				}
				current.lastTime = current.time;
			}
		}

		Animation Find(string animationName)
		{
			Animation animation = Data.skeletonData.FindAnimation(animationName);
			if (animation == null)
			{
				throw new ArgumentException("Animation not found: " + animationName);
			}
			return animation;
		}

		void Expand(int trackIndex)
		{
			while (_tracks.Count <= trackIndex)
			{
				_tracks.Add(null);
			}
		}

		void SetCurrent(int trackIndex, TrackEntry entry)
		{
			_tracks.Items[trackIndex] = entry;
			if (Start != null)
			{
				Start(this, trackIndex);
			}
		}
	}
}
