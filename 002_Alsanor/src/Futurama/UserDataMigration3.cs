/*
 * Upgrades stored user JSON to version 3 by parsing it, adding default events, an empty
 * offerHistory map and a null offerBundleId, then serializing it back; failures are only logged.
 */
using Substance.Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Services.Core.Data;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Substance.Time;
using Substance;

namespace Alsanor.Futurama
{
	internal class UserDataMigration3 : BaseMigration
	{
		public UserDataMigration3()
		{
			// Sets this migration's version to 3.
			version = 3;
		}

		public override void Migrate(ISbsData sbsData)
		{
			try
			{
				base.Migrate (sbsData);

				// parse the data
				var sb = JSON.Deserialize(sbsData.Data);

				// new events
				User.Events userEvents = new User.Events();
				// A newly constructed User.Events supplies the starting events value, stored in
				// its exported form.
				sb.Add("events", userEvents.Export());

				// offerHistory
				sb.Add("offerHistory", new Dictionary<string, int>());
				sb.Add("offerBundleId", null);

				// reserialize the data
				sbsData.Data = JSON.Serialize(sb, false, 1, ' ');
			}
			catch (Exception e)
			{
				// The exception is swallowed, so the caller is not told that migration failed.
				Log.InfoFormat ("MIGRATION 3 : EXCEPTION = {0}", e);
				// Logs the data as it stands, which has not yet been reassigned if the failure
				// came before serialization.
				Log.ErrorFormat ("MIGRATION 3 : FAILED TO MIGRATE DATA = {0}", sbsData.Data);
			}
		}
	}
}
