// Stand-in for DOTween: tweens and sequences that a hidden script advances on the frame loop until they reach their end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease
	{
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InQuint,
		OutQuint,
		InBack,
		OutBounce
	}

	public enum UpdateType
	{
		Normal
	}

	public enum RotateMode
	{
		Fast,
		FastBeyond360
	}

	/// <summary>
	/// A tween plays from its creation (Play and Pause switch that), waits its delay, then runs for its duration;
	/// OnStart is called when the delay is over, OnComplete at the end, after which it is killed. Inside a Sequence
	/// it is moved by the sequence instead.
	/// </summary>
	public abstract class Tween
	{
		internal float delay;
		internal float duration;
		internal float position;
		internal bool active = true;
		internal bool playing = true;
		internal bool started;
		internal bool completed;
		internal Sequence parent;
		internal TweenCallback onStart;
		internal TweenCallback onComplete;

		internal Tween(float duration)
		{
			this.duration = duration;
			DOTween.Add(this);
		}

		internal float fullDuration
		{
			get { return delay + duration; }
		}

		/// <summary>
		/// Stops it for good; with complete true it first goes to its end, calling its callbacks.
		/// Also an instance method, so callers without a using of DG.Tweening reach it.
		/// </summary>
		public void Kill(bool complete = false)
		{
			if (complete && active)
			{
				Goto(fullDuration);
			}
			active = false;
		}

		/// <summary>
		/// Moves it to that many seconds after it began (delay included), calling OnStart and OnComplete when they
		/// are passed. A completed tween stays where it is.
		/// </summary>
		internal void Goto(float to)
		{
			if (completed || !alive)
			{
				return;
			}
			position = Math.Min(to, fullDuration);
			if (!started && position >= delay)
			{
				started = true;
				Begin();
				if (!alive)
				{
					return;
				}
				if (onStart != null)
				{
					onStart();
				}
			}
			if (started)
			{
				Apply(position - delay);
			}
			if (alive && position >= fullDuration)
			{
				completed = true;
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}

		/// <summary>
		/// The outermost tween: the one the frame loop moves.
		/// </summary>
		internal Tween root
		{
			get { return parent == null ? this : parent.root; }
		}

		/// <summary>
		/// Not killed, nor the sequence it is in.
		/// </summary>
		internal bool alive
		{
			get { return active && (parent == null || parent.alive); }
		}

		internal virtual void Begin()
		{
		}

		internal abstract void Apply(float elapsed);
	}

	/// <summary>
	/// Tweens one value from what it is when the tween starts to the end value, eased.
	/// </summary>
	public abstract class Tweener : Tween
	{
		internal Ease ease = Ease.OutQuad;

		internal Tweener(float duration) : base(duration)
		{
		}
	}

	internal sealed class ValueTweener<T> : Tweener
	{
		readonly Object _target;
		readonly Func<T> _getter;
		readonly Action<T, float> _apply;
		T _start;

		/// <summary>
		/// apply gets the start value and the share of the change done (eased: may leave 0..1), and sets the target.
		/// A target destroyed meanwhile kills the outermost tween, as DOTween's safe mode does.
		/// </summary>
		internal ValueTweener(Object target, Func<T> getter, Action<T, float> apply, float duration) : base(duration)
		{
			_target = target;
			_getter = getter;
			_apply = apply;
		}

		bool targetGone
		{
			get { return !ReferenceEquals(_target, null) && _target == null; }
		}

		internal override void Begin()
		{
			if (targetGone)
			{
				root.Kill();
				return;
			}
			_start = _getter();
		}

		internal override void Apply(float elapsed)
		{
			if (targetGone)
			{
				root.Kill();
				return;
			}
			_apply(_start, Easing.Evaluate(ease, duration > 0 ? elapsed / duration : 1));
		}
	}

	/// <summary>
	/// Tweens and callbacks placed on a timeline; a tween's delay counts as part of its place.
	/// </summary>
	public sealed class Sequence : Tween
	{
		internal sealed class Item
		{
			internal float at;
			internal Tween tween;
			internal TweenCallback callback;
			internal bool called;
		}

		internal readonly List<Item> items = new List<Item>();

		internal Sequence() : base(0)
		{
		}

		internal void Add(float at, Tween tween, TweenCallback callback)
		{
			if (tween != null)
			{
				tween.parent = this;
				DOTween.tweens.Remove(tween);
			}
			items.Add(new Item { at = at, tween = tween, callback = callback });
			duration = Math.Max(duration, at + (tween == null ? 0 : tween.fullDuration));
		}

		/// <summary>
		/// Walks the timeline in time order (in the order added at equal times), so a tween placed after another
		/// starts from where the other left its target.
		/// </summary>
		internal override void Apply(float elapsed)
		{
			foreach (Item item in items.OrderBy(i => i.at).ToList())
			{
				if (!alive)
				{
					return;
				}
				if (elapsed < item.at)
				{
					continue;
				}
				if (item.tween != null)
				{
					item.tween.Goto(elapsed - item.at);
				}
				else if (!item.called)
				{
					item.called = true;
					item.callback();
				}
			}
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent _host;

		/// <summary>
		/// Every new tween plays on the frame loop, driven by one hidden script that outlives scene changes.
		/// </summary>
		internal static void Add(Tween tween)
		{
			if (_host == null)
			{
				var go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				_host = go.AddComponent<DOTweenComponent>();
			}
			tweens.Add(tween);
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new ValueTweener<float>(null, () => getter(), (a, t) => setter(a + (endValue - a) * t), duration);
		}

		/// <summary>
		/// The text turns into endValue from its start, one more character of endValue each step; characters of
		/// the start not yet reached stay.
		/// </summary>
		public static Tweener To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration)
		{
			return new ValueTweener<string>(null, () => getter() ?? string.Empty, (a, t) =>
			{
				int n = (int)Math.Round(Math.Clamp(t, 0f, 1f) * endValue.Length);
				setter(endValue.Substring(0, n) + (a.Length > n ? a.Substring(n) : string.Empty));
			}, duration);
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return new ValueTweener<Color>(null, () => getter(), (a, t) =>
			{
				Color c = getter();
				c.a = a.a + (endValue - a.a) * t;
				setter(c);
			}, duration);
		}

		/// <summary>
		/// Moves every playing tween by the frame's time; one that reached its end is killed.
		/// </summary>
		internal static void Update(float deltaTime)
		{
			foreach (Tween tween in tweens.ToList())
			{
				if (tween.active && tween.playing)
				{
					tween.Goto(tween.position + deltaTime);
					if (tween.completed)
					{
						tween.Kill();
					}
				}
			}
			tweens.RemoveAll(t => !t.active);
		}
	}

	/// <summary>
	/// The hidden script on the frame loop that moves the tweens.
	/// </summary>
	internal sealed class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}

	/// <summary>
	/// Robert Penner's easing equations: the share of the change done at t (0..1) of the time.
	/// </summary>
	internal static class Easing
	{
		internal static float Evaluate(Ease ease, float t)
		{
			const float s = 1.70158f;
			switch (ease)
			{
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return -t * (t - 2);
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return (t - 1) * (t - 1) * (t - 1) + 1;
				case Ease.InQuint: return t * t * t * t * t;
				case Ease.OutQuint: return (float)Math.Pow(t - 1, 5) + 1;
				case Ease.InBack: return t * t * ((s + 1) * t - s);
				default: return OutBounce(t);
			}
		}

		static float OutBounce(float t)
		{
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
			if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
			return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
		}
	}
}
