/*
 * Supplies the key-value store settings for user data: the bucket and file name, the merge handler
 * used for conflicts, and the current format version. Every read of mergeHandler creates a new
 * UserDataMergeHandler. Initialize runs the base setup first and then registers migrations 2
 * through 10.
 */
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Live;

namespace Alsanor.Futurama
{
    public class UserDataService : KeyValueStoreService, IUserDataService
    {
        public const int FORMAT_VERSION = 10;

        public UserDataService() { }

        protected override string bucketName
        {
            get
            {
                return "userData";
            }
        }

        protected override string fileName
        {
            get
            {
                return "userData.json";
            }
        }

        protected override IMergeHandler mergeHandler
        {
            get
            {
                return new UserDataMergeHandler();
            }
        }

        protected override int formatVersion
        {
            get
            {
                return FORMAT_VERSION;
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Migrations are added in ascending version order, and the last one matches
            // FORMAT_VERSION 10.
            _migrations.Add(new UserDataMigration2());
            _migrations.Add(new UserDataMigration3());
            _migrations.Add(new UserDataMigration4());
            _migrations.Add(new UserDataMigration5());
            _migrations.Add(new UserDataMigration6());
            _migrations.Add(new UserDataMigration7());
            _migrations.Add(new UserDataMigration8());
            _migrations.Add(new UserDataMigration9());
            _migrations.Add(new UserDataMigration10());
        }
    }
}
