using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;

namespace Alsanor.Futurama
{
	public partial class User
	{
		/// <summary>
		/// The daily bucks subscription: from its start day the player may claim bucksAmount once a
		/// day for duration days; claimedDays marks the days claimed. Dates are saved as ticks.
		/// </summary>
		public class DailyBucks
		{
			public DailyBucks()
			{
				Update(null);
			}

			public DateTime subscriptionStart { get; set; }
			public int duration { get; set; }
			public int bucksAmount { get; set; }
			public DateTime lastClaim { get; set; }
			public bool[] claimedDays { get; set; }

			/// <summary>
			/// The day after the last day of the subscription.
			/// </summary>
			public DateTime subscriptionEnd
			{
				get { return subscriptionStart == DateTime.MinValue ? DateTime.MinValue : subscriptionStart.AddDays(duration); }
			}

			/// <summary>
			/// Starts a subscription today, with no day claimed yet.
			/// </summary>
			public void StartDailyBucks(int duration, int amount)
			{
				subscriptionStart = Alsanor.ThreadSafe.Time.Now().Date;
				this.duration = duration;
				bucksAmount = amount;
				lastClaim = DateTime.MinValue;
				claimedDays = new bool[duration];
			}

			public bool IsSubcriptionActive()
			{
				var now = Alsanor.ThreadSafe.Time.Now();
				return subscriptionStart != DateTime.MinValue && now >= subscriptionStart && now < subscriptionEnd;
			}

			public void Update(JSONNode data)
			{
				data = data ?? JSON.Factory.CreateObjectAsNode();
				subscriptionStart = new DateTime(data.GetLong("subscriptionStart", DateTime.MinValue.Ticks));
				duration = data.GetInt("duration", 0);
				bucksAmount = data.GetInt("bucksAmount", 0);
				lastClaim = new DateTime(data.GetLong("lastClaim", DateTime.MinValue.Ticks));
				var days = ReadList(data.GetCollection("claimedDays"), node => node.ToString() == "true");
				claimedDays = new bool[Math.Max(duration, days.Count)];
				days.CopyTo(claimedDays);
			}

			public JSONNode Export()
			{
				var node = JSON.Factory.CreateObjectAsNode();
				node.Add("subscriptionStart", subscriptionStart.Ticks);
				node.Add("duration", duration);
				node.Add("bucksAmount", bucksAmount);
				node.Add("lastClaim", lastClaim.Ticks);
				node.Add("claimedDays", new List<bool>(claimedDays));
				return node;
			}
		}
	}
}
