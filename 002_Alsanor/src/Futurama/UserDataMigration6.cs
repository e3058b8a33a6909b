using Alsanor.Services.Core.Communication;
using Alsanor.Services.Core.Data;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;


namespace Alsanor.Futurama
{
    /// <summary>
    /// Upgrades saved user data stored at version 5 to version 6 by adding default card offer and
    /// ship sections.
    /// </summary>
    class UserDataMigration6 : BaseMigration
    {
        public UserDataMigration6()
        {
            version = 6;
        }

        public override void Migrate(ISbsData sbsData)
        {
            TryMigrateAndCatchWithLogging(sbsData, data =>
            {
                var cardOffers = new User.CardOffers();
                data.Add("cardOffers", cardOffers.Export());

                var shipData = new User.ShipData();
                data.Add("ship", shipData.Export());
            });
        }
    }
}
