namespace Alsanor.Futurama
{
	/// <summary>
	/// Holds the data types of the currency shop list (IAddCurrencyView and its list items). No
	/// screen registers this mediator, so only its data types are in use.
	/// </summary>
	public class AddCurrencyMediator
	{
		/// <summary>
		/// One currency package of the list; the id is what the view's buy event reports.
		/// </summary>
		public class PackageData
		{
			public int id;
			public int amount;
			public int extraAmount;
			public string price;
			public bool popularChoice;
		}

		/// <summary>
		/// Texts of the daily bucks subscription entry.
		/// </summary>
		public class DailyBucksPackData
		{
			public bool subscriptionActive;
			public string titleText;
			public string upToText;
			public string price;
			public string description;
			public string descriptionRunning;
			public string timeLeftText;
		}
	}
}
