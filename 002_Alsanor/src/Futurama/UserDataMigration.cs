/*
 * Migrations that rewrite a serialized user-data document in place to a newer layout, each tagged
 * with the format version it targets. BaseMigration holds the version and logging. Its
 * TryMigrateAndCatchWithLogging parses sbsData.Data, lets a callback edit the JSON tree and writes
 * the tree back. Every migration here logs and swallows its exceptions, and sbsData.Data is only
 * assigned after the edit succeeds. The migrations leave FormatVersion alone; which ones run is
 * decided by the caller's version comparison.
 */
namespace Alsanor.Futurama
{
    using UnityEngine;
    using Alsanor.Services.Core.Data;
    using Alsanor.Services.Core.Storage;
    using Alsanor.Foundation.Json;
    using Alsanor.Foundation.Json.Mutable;
    using System;
    using System.Collections.Generic;
    using Facebook.MiniJSON;

    public abstract class BaseMigration : IMigration
    {
        public int version { get; set; }


        /// <summary>
        /// Only logs; overrides call it first to get the log line.
        /// </summary>
        public virtual void Migrate(ISbsData sbsData)
        {
            Log.Info("USER DATA : MIGRATE " + sbsData.FormatVersion + " -> " + version);
        }

        /// <summary>
        /// An exception in the callback skips the write-back, so sbsData.Data keeps its previous
        /// text.
        /// </summary>
        protected void TryMigrateAndCatchWithLogging(ISbsData sbsData, System.Action<JSONNode> internalMigration)
        {
            try
            {
                Log.Info("USER DATA : MIGRATE " + sbsData.FormatVersion + " -> " + version);
                var data = JSON.Deserialize(sbsData.Data);
                internalMigration(data);

                sbsData.Data = JSON.Serialize(data);
            }
            catch (Exception e)
            {
                Log.InfoFormat("MIGRATION {0} : DATA = {1}", version, sbsData.Data);
                Log.InfoFormat("MIGRATION {0} : EXCEPTION = {1}", version, e);
                Log.ErrorFormat("MIGRATION {0} : MIGRATION FAILED", version);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException when the parsed value is not a
        /// Dictionary&lt;string, object&gt;.
        /// </summary>
        protected IDictionary<string, object> ToDict(string text)
        { 
            var dict = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(text);
            return dict;
        }

        protected string ToJson(object data)
        {
            var text = Facebook.MiniJSON.Json.Serialize(data);
            return text;
        }
    }

    /// <summary>
    /// Builds a progress entry from existing level scores, wraps the progress markers, and adds the
    /// hard-mode and gallery fields.
    /// </summary>
    public class UserDataMigration10 : BaseMigration
    {
        public UserDataMigration10()
        {
            version = 10;
        }

        public override void Migrate(ISbsData sbsData)
        {
            try
            {
                base.Migrate(sbsData);

                var data = JSON.Deserialize(sbsData.Data);
                var levelScores = data.GetCollection("levelScores");
                // Example: three world entries, the last with five scores, give world 2 and level
                // 4. An empty levelScores gives world 0 and level -1.
                var world = Math.Max(levelScores.Count - 1, 0);
                var level = levelScores.Count > 0 ? levelScores[world].AsCollection().Count - 1 : -1;

                data.Add("levelProgress", new Progress { hardMode = 0, world = world, level = level }.Serialize());
                data.Add("hardModeActive", false);

                var markers = data.GetCollection("progressMarkers");
                // Removing first leaves only the wrapped form: the old markers become the value
                // under key 0 of a new map.
                data.Remove("progressMarkers");
                var hardAndNormalMarkers = new Dictionary<int, object> { { 0, markers } };
                data.Add("progressMarkers", hardAndNormalMarkers);

                var artCharacters = new List<string> { "planetexpress" };
                data.Add("artGalleryCharacters", artCharacters);

                sbsData.Data = JSON.Serialize(data);
            }
            catch (Exception e)
            {
                Log.InfoFormat("MIGRATION 2 : EXCEPTION = {0}", e);
                Log.ErrorFormat("MIGRATION 2 : FAILED TO MIGRATE DATA = {0}", sbsData.Data);
            }
        }
    }

    /// <summary>
    /// Adds default values for a fixed set of fields, without checking whether they already exist.
    /// </summary>
    class UserDataMigration2 : BaseMigration
    {
        public UserDataMigration2()
        {
            version = 2;
        }

        public override void Migrate(ISbsData sbsData)
        {
            try
            {
                base.Migrate(sbsData);

                var data = JSON.Deserialize(sbsData.Data);

                data.Add("etag", "____NOT_SET____");
                data.Add("hasLowPowerMode", false);
                data.Add("nextAdSpinAt", 0);
                data.Add("hasUsedAdSpin", false);
                data.Add("unlimitedLivesEnd", 0);
                data.Add("unlimitedLivesLast", 0);
                data.Add("hasTwitcherNotifications", true);

                sbsData.Data = JSON.Serialize(data);
            }
            catch (Exception e)
            {
                Log.InfoFormat("MIGRATION 2 : EXCEPTION = {0}", e);
                Log.ErrorFormat("MIGRATION 2 : FAILED TO MIGRATE DATA = {0}", sbsData.Data);
            }
        }
    }

    class UserDataMigration4 : BaseMigration
    {
        public UserDataMigration4()
        {
            version = 4;
        }

        public override void Migrate(ISbsData sbsData)
        {
            TryMigrateAndCatchWithLogging(sbsData,
                (data) =>
                {

                    // Version 4 adds a collections block taken from a freshly constructed
                    // CollectionsData.
                    var collectionData = new User.CollectionsData();
                    data.Add("collections", collectionData.Export());
                });
        }
    }

    class UserDataMigration5 : BaseMigration
    {
        public UserDataMigration5()
        {
            version = 5;
        }

        public override void Migrate(ISbsData sbsData)
        {
            TryMigrateAndCatchWithLogging(sbsData,
                (data) =>
                {
                    // Relies on the collections node that migration 4 adds; any failure is logged
                    // and the data stays unchanged.
                    var collectionData = data.GetNode("collections");

                    collectionData.Add("rewardExtraCard", 0);
                    collectionData.Add("isEventPeriod", false);

                    // Turns rewardBarExtension from a number into a bool: 2 becomes true, 0
                    // becomes false, and an absent key becomes false.
                    bool rewardBarExtension = false;
                    if (collectionData.HasKey("rewardBarExtension"))
                    {
                        rewardBarExtension = collectionData.GetInt("rewardBarExtension") > 0;
                        collectionData.Remove("rewardBarExtension");
                    }
                    collectionData.Add("rewardBarExtension", rewardBarExtension);
                });
        }
    }
}
