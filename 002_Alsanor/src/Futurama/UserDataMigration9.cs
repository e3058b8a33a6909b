/*
 * Version 9 migration that copies the stored offerPackageId value into a new offerBundleId key,
 * falling back to null; the old key is left in place.
 */
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.Core.Communication;
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama
{
    class UserDataMigration9 : BaseMigration
    {
        public UserDataMigration9()
        {
            version = 9;
        }

        public override void Migrate(ISbsData sbsData)
        {
            TryMigrateAndCatchWithLogging(sbsData, data =>
            {
                data.Add("offerBundleId", data.GetString("offerPackageId", null));
            });
        }
    }
}
