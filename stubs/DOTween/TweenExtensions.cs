// Stand-in for DOTween: settings, sequence building and control of tweens.
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tweener
		{
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStart = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		/// <summary>
		/// Tweens here run on the one frame loop, which has no time scale to be independent of: nothing changes.
		/// </summary>
		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
		{
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Add(s.duration, t, null);
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			s.Add(atPosition, t, null);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.duration += interval;
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.Add(s.duration, null, callback);
			return s;
		}

		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
		{
			s.Add(atPosition, null, callback);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			t.playing = true;
			return t;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			t.playing = false;
			return t;
		}

		/// <summary>
		/// Goes to the end at once, calling the callbacks on the way, and is killed.
		/// </summary>
		public static void Complete(this Tween t)
		{
			t.Kill(true);
		}

		/// <summary>
		/// Not killed: a tween that reached its end is killed, so it is no longer active.
		/// </summary>
		public static bool IsActive(this Tween t)
		{
			return t.alive;
		}

		public static bool IsPlaying(this Tween t)
		{
			return t.alive && t.playing;
		}

		/// <summary>
		/// For a coroutine to yield: it goes on once the tween has completed or been killed.
		/// </summary>
		public static YieldInstruction WaitForCompletion(this Tween t)
		{
			return new WaitForTween(t);
		}

		sealed class WaitForTween : CustomYieldInstruction
		{
			readonly Tween _tween;

			internal WaitForTween(Tween tween)
			{
				_tween = tween;
			}

			public override bool keepWaiting
			{
				get { return _tween.alive && !_tween.completed; }
			}
		}
	}
}
