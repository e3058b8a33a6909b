/*
 * Version 7 migration: adds a diamondWheelPrizeIndex field starting at 0 to the stored user data,
 * through the base class's TryMigrateAndCatchWithLogging wrapper.
 */
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.Core.Communication;
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama
{
    class UserDataMigration7 : BaseMigration
    {
        public UserDataMigration7()
        {
            version = 7;
        }

        public override void Migrate(ISbsData sbsData)
        {
            TryMigrateAndCatchWithLogging(sbsData, data =>
            {
                data.Add("diamondWheelPrizeIndex", 0);
            });
        }
    }
}
