/*
 * Sends a hard-currency transaction event that carries the injected transaction data together with
 * user data and last-round statistics.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class TrackCurrencyTransaction : TrackBase
	{
		/// <summary>
		/// A plain holder whose values are passed to the tracking call as they are.
		/// </summary>
		public class TransactionData
		{
			public string type { get; set; }
			
			public int amountSpent { get; set; }
			
			public int amountBought { get; set; }
			
			public int amountBeforeBuying { get; set; }
			
			public string item { get; set; }

			public string id { get; set; }
		}
		
		[Inject]
		public TransactionData transactionData { get; set; }
		
		public override void Execute()
		{

			var trackingCall = new TrackingCall
			{
                id = TrackingCallId.HardCurrencyTransaction,
				transactionData = this.transactionData
			};
			
			FillUserData(trackingCall);
			FillRoundStats(trackingCall);

			trackingService.Track(trackingCall);

		}
	}
}
