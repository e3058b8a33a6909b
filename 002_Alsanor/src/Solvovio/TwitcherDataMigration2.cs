/*
 * Declares itself as version 2. Migrate runs the base step, parses sbsData.Data, adds the entry
 * and writes the reserialized JSON back.
 */
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.Core.Data;

namespace Alsanor.Solvovio
{
	/// <summary>
	/// Adds a placeholder etag to stored twitcher feed data.
	/// </summary>
	internal class TwitcherDataMigration2 : BaseMigration
	{

		public TwitcherDataMigration2()
		{
			this.version = 2;
		}

		public override void Migrate(ISbsData sbsData)
		{
			try
			{
				base.Migrate(sbsData);
				var json = JSON.Deserialize(sbsData.Data);

				json.Add("etag", "____NOT_SET____");

				sbsData.Data = JSON.Serialize(json);
			}
			catch (System.Exception e)
			{
				Log.InfoFormat("TWITCHER DATA MIGRATION 2 : EXCEPTION = {0}", e);
				Log.ErrorFormat("TWITCHER DATA MIGRATION 2 : FAILED TO MIGRATE DATA = {0}", sbsData.Data);
			}
		}

	}

}
