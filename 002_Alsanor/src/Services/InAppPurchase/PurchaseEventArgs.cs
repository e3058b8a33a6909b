namespace Alsanor.Services.InAppPurchase
{
	/// <summary>
	/// A purchase the store reports as paid, handed to IStoreListener.ProcessPurchase.
	/// </summary>
	public class PurchaseEventArgs
	{
		public Transaction transaction { get; private set; }

		public PurchaseEventArgs(Transaction transaction)
		{
			this.transaction = transaction;
		}
	}

}
