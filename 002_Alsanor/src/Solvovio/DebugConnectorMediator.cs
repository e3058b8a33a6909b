/*
 * Connects a debug view to game signals and data. On register it gives the view the win and loss
 * signals, the last-round statistics and the user, plus a new charge signal that fills the
 * companion's charge when dispatched. Each time the receiving-input signal fires, it asks the view
 * to refresh its dashboard. OnRemove detaches both listeners.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
	public class DebugConnectorMediator : Mediator<IDebugConnectorView> {

		[Inject]
		public HandleWinSignal handleWin { get; set; }

		[Inject]
		public HandleLossSignal handleLoss { get; set; }

		[Inject]
		public EnterReceivingInputSignal enterReceivingInput { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ICompanion companion { get; set; }


		public override void OnRegister()
		{
			base.OnRegister();

			view.lossSignal = handleLoss;
			view.winSignal = handleWin;
			// A new signal is created on each registration, so OnRemove must remove
			// ChargeCompanion from this same instance held by the view.
			view.chargeSignal = new strange.extensions.signal.impl.Signal();
			view.chargeSignal.AddListener(ChargeCompanion);
			view.lastRoundStatistics = lastRoundStatistics;
			view.user = user;

			enterReceivingInput.AddListener(OnEnterReceivingInput);
		}

		private void ChargeCompanion() {
			companion.ChargeToFull ();
		}

		public override void OnRemove()
		{
			base.OnRemove();
			view.chargeSignal.RemoveListener(ChargeCompanion);
			enterReceivingInput.RemoveListener(OnEnterReceivingInput);
		}

		public void OnEnterReceivingInput() {
			view.OnUpdateDashboard ();
		}
	}
}
