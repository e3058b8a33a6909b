/*
 * Config service that reads JSON files from a local folder instead of fetching them. Init, run
 * once after injection, loads a fixed set of named configs into the configs dictionary, keyed by
 * name. GetConfig reads other files on demand and neither caches nor stores them. FetchConfigs
 * does nothing, and abTestGroups is always empty.
 */
using System.Collections.Generic;
using System.IO;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public class HeadlessConfigService : IConfigService
    {
        /// <summary>
        /// A relative path, so it resolves against the process's current directory; for example,
        /// the name "worlds" gives ../../configs/worlds.json.
        /// </summary>
        const string CONFIG_PATH = "../../configs/";

        public bool enforceUpdate { get; private set; }

        public bool updatePending { get; set; }

        public bool enforcingUpdate { get; private set; }

        public IDictionary<string, JSONNode> configs { get; private set; }

        public string abTestGroups { get { return string.Empty; } }

        public ServiceState state { get; set; }

        /// <summary>
        /// PostConstruct makes the injector call Init after property injection, so configs is
        /// filled before any consumer receives this instance.
        /// </summary>
        [PostConstruct]
        public void Init()
        {
            state = ServiceState.Idle;
            configs = new Dictionary<string, JSONNode>();
            // File.OpenRead throws for a missing file, so every config named in Init must exist or
            // startup fails.
            LoadConfig("settings");
            LoadConfig("settings_view");
            LoadConfig("general");
            LoadConfig("worlds");
            LoadConfig("ui");
            LoadConfig("ui_leveleditor");
            LoadConfig("pricing");
            LoadConfig("tutorials");
            LoadConfig("game_boosts");
            LoadConfig("twitcher");
            LoadConfig("cdn");
            foreach (var name in new[] { "settings_adaptive_difficulty", "settings_smart_refill", "settings_release_dates",
                "settings_progressive", "settings_ab_tests", "settings_twitcher", "settings_adspin", "settings_diamond_wheel",
                "settings_epilogue_art_gallery", "settings_deeplinks", "settings_buyer_tutorials", "events", "offers",
                "collections", "ships", "shop", "announcement", "credits" })
            {
                LoadConfig(name);
            }
        }

        public void FetchConfigs()
        {
        }

        /// <summary>
        /// Reads a config that is not loaded up front, such as a world's levels; null if there is none.
        /// </summary>
        public JSONNode GetConfig(string name)
        {
            var filePath = CONFIG_PATH + name + ".json";
            // Unlike LoadConfig, a missing file here yields null rather than an exception.
            return File.Exists(filePath) ? JSON.Deserialize(File.ReadAllText(filePath)) : null;
        }

        public void LoadConfig(string name, string key = null)
        {
            var filePath = CONFIG_PATH;
            filePath = string.Concat(filePath, name);
            filePath = string.Concat(filePath, ".json");
            var content = "{}";
            using (var sr = File.OpenRead(filePath))
            {
                using (var txt = new StreamReader(sr))
                {
                    content = txt.ReadToEnd();
                }
            }

            // With no key given, the config is stored under its file name; loading the same key
            // again replaces the earlier entry.
            key = key ?? name;
            configs[key] = JSON.Deserialize(content);

            // Set after every load, including each one in Init.
            updatePending = true;

            Log.Info("LOADED CONFIG <" + name + "> AS <" + key + ">");
        }
    }
}
