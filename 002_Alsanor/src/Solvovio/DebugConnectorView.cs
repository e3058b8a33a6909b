/*
 * Debug view that holds the signals and data set by its mediator and exposes two events:
 * updateDashboard, raised whenever the mediator calls OnUpdateDashboard, and resetDashboard,
 * raised as the object is destroyed.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
	public class DebugConnectorView : MediatableView, IDebugConnectorView {
		/// <summary>
		/// Both delegates start as no-op lambdas, so they can be invoked without a null check even
		/// when no one has subscribed.
		/// </summary>
		private Action updateDashboardListeners = () => {};
		private Action resetDashboardListeners = () => {};

		public event Action updateDashboard
		{
			add
			{
				updateDashboardListeners += value;
			}
			remove
			{
				updateDashboardListeners -= value;
			}
		}

		public event Action resetDashboard
		{
			add
			{
				resetDashboardListeners += value;
			}
			remove
			{
				resetDashboardListeners -= value;
			}
		}

		public HandleWinSignal winSignal { get; set; }

		public HandleLossSignal lossSignal { get; set; }

		public strange.extensions.signal.impl.Signal chargeSignal { get; set; }

		public ILastRoundStatistics lastRoundStatistics { get; set; }

		public IUser user { get; set; }

		public void OnUpdateDashboard ()
		{
			updateDashboardListeners ();
		}

		protected override void OnDestroy ()
		{
			// Subscribers are told to reset before the base class tears the view down.
			resetDashboardListeners ();
			base.OnDestroy ();
		}
	}
}
