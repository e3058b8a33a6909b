/*
 * Runs an injected callback once, after the deltas summed from the slow-update signal pass the
 * delay, and keeps the command retained until then. If shouldCancel returns true on any tick, it
 * unsubscribes and releases without calling back.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class DelayedExecution : Command
	{
		private float _secondsPassed;

		[Inject]
		public float delay { get; set; }

		[Inject]
		public Action callback { get; set; }

		[Inject]
		public Func<bool> shouldCancel { get; set; }

		[Inject]
		public SlowUpdateSignal slowUpdate { get; set; }

		public override void Execute()
		{
			slowUpdate.AddListener(OnUpdate);
			Retain();
		}

		protected void OnUpdate(float deltaTime)
		{
			if (shouldCancel())
			{
				Cleanup();
				return;
			}

			_secondsPassed += deltaTime;
			if ( _secondsPassed > delay)
			{
				callback.Invoke();
				Cleanup();
			}
		}

		private void Cleanup()
		{
			slowUpdate.RemoveListener(OnUpdate);
			Release();
		}
	}
}
