/*
 * Debug view wired with win and loss signals, a charge signal, last-round statistics and the user;
 * OnUpdateDashboard refreshes it.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public interface IDebugConnectorView : Alsanor.Strange.Mediators.IMediatableView
	{
		HandleWinSignal winSignal { get; set; }
		HandleLossSignal lossSignal { get; set; }
		Signal chargeSignal { get; set; }
		ILastRoundStatistics lastRoundStatistics { get; set; }
		IUser user { get; set; }
		void OnUpdateDashboard();
	}
}
