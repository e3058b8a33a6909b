using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Plays animation steps one after another. A step reports its end with Finish; Next skips the
	/// running step to its final state and moves on.
	/// </summary>
	public class AnimationQueue
	{
		public enum State
		{
			Idle,
			Running
		}

		/// <summary>
		/// One step: animation starts it, animationFinalState jumps to its end, and autoContinue
		/// starts the next step as soon as this one finishes.
		/// </summary>
		public interface IStep
		{
			Action animation { get; }
			Action animationFinalState { get; }
			bool autoContinue { get; }
			Action onFinished { set; }
		}

		public class Step : IStep
		{
			public Action animation { get; set; }
			public Action animationFinalState { get; set; }
			public bool autoContinue { get; set; }
			public Action onFinished { private get; set; }

			/// <summary>
			/// Called by the animation when it is done.
			/// </summary>
			public void Finish()
			{
				if (onFinished != null)
				{
					onFinished();
				}
			}
		}

		private readonly Queue<IStep> _steps = new Queue<IStep>();
		private IStep _current;
		private bool _currentFinished;

		public State state { get; private set; }

		public void Add(IStep step)
		{
			_steps.Enqueue(step);
		}

		/// <summary>
		/// Starts the first queued step, unless the queue already runs.
		/// </summary>
		public void Play()
		{
			if (state != State.Running)
			{
				StartNext();
			}
		}

		/// <summary>
		/// A running step is set to its final state; a finished one that waits for a tap is left
		/// behind. Then the next step starts.
		/// </summary>
		public void Next()
		{
			if (_current != null && !_currentFinished && _current.animationFinalState != null)
			{
				_currentFinished = true;
				_current.animationFinalState();
			}
			StartNext();
		}

		/// <summary>
		/// Drops every queued step; the running one is no longer followed.
		/// </summary>
		public void Clear()
		{
			if (_current != null)
			{
				_current.onFinished = null;
			}
			_steps.Clear();
			_current = null;
			state = State.Idle;
		}

		private void StartNext()
		{
			if (_current != null)
			{
				_current.onFinished = null;
			}
			if (_steps.Count == 0)
			{
				_current = null;
				state = State.Idle;
				return;
			}
			state = State.Running;
			var step = _steps.Dequeue();
			_current = step;
			_currentFinished = false;
			step.onFinished = () => OnStepFinished(step);
			if (step.animation != null)
			{
				step.animation();
			}
			else
			{
				OnStepFinished(step);
			}
		}

		private void OnStepFinished(IStep step)
		{
			if (step != _current || _currentFinished)
			{
				return;
			}
			_currentFinished = true;
			if (step.autoContinue)
			{
				StartNext();
			}
			else if (_steps.Count == 0)
			{
				_current = null;
				state = State.Idle;
			}
		}
	}
}
