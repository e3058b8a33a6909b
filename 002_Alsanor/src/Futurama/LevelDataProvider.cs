/*
 * Tracks which world and level the player is in and loads level data from config. Update fills the
 * ordered list of world ids. SetCurrentWorld then picks a world by position or id, caches that
 * world's table of playable levels and passes the position to the audio service. SetCurrentLevel
 * turns a position in a world's table into a level name, builds the level from that world's levels
 * config and saves the progress through settings. World and level positions live in the shared
 * Progress object, so currentWorldId and currentLevelIndex read from it, and they need Update to
 * have filled worlds first.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One row of a world's level index: the level's key in the levels config, its live flag, and
    /// its zero-based position among the live rows.
    /// </summary>
    public class LevelIndexItem
    {
        public string name;
        public bool isLive;
        public int liveIndex;
    }

    public class LevelDataProvider : ILevelDataProvider
    {
        [Inject]
        public IConfigService configService
        {
            get;
            set;
        }

        [Inject]
        public ISettings settings
        {
            get;
            set;
        }

        [Inject]
        public IAudioService audioService
        {
            get;
            set;
        }

        public List<string> worlds
        {
            get;
            private set;
        }

        /// <summary>
        /// Indexes worlds with the stored world position, so it throws if Update has not yet filled
        /// worlds or if the position is past the end.
        /// </summary>
        public string currentWorldId
        {
            get
            {
                return worlds [currentWorldIndex];
            }
        }

        public int currentWorldIndex
        {
            get
            {
                return currentLevelProgress.world;
            }
        }

        public int currentLevelIndex
        {
            get
            {
                return currentLevelProgress.level;
            }
        }

        public Progress currentLevelProgress
        {
            get;
            private set;
        }

        public ILevel currentLevel
        {
            get;
            private set;
        }

        public LevelDataProvider ()
        {
            worlds = new List<string> ();
            currentLevelProgress = new Progress ();
        }

        /// <summary>
        /// Table cached for the current world; GetLevelIndexTable() fills it on first use and each
        /// valid SetCurrentWorld(int) replaces it.
        /// </summary>
        protected List<LevelIndexItem> _currentLevelIndex
        {
            get;
            set;
        }

        protected string _currentLevelOldName
        {
            get;
            set;
        }

        protected const string ISLIVE = "isLive";
        protected const string NAME = "name";
        protected const string BASE_NAME_WORLD = "world";
        protected const string JSON_FILE_EXTENSION = ".json";

        /// <summary>
        /// Replaces the known world ids with those of worldsList in the same order, so a world's
        /// position here is the index SetCurrentWorld expects; stored progress and the cached table
        /// are left untouched.
        /// </summary>
        public void Update (IList<World> worldsList)
        {
            worlds.Clear ();
            foreach (World item in worldsList) {
                worlds.Add (item.id);
            }
        }

        /// <summary>
        /// Builds the current world's table on first use and returns that same list until a world
        /// change replaces it.
        /// </summary>
        public List<LevelIndexItem> GetLevelIndexTable ()
        {
            if (_currentLevelIndex == null) {
                var newTable = GetLevelIndexTable (currentWorldId);
                _currentLevelIndex = newTable;

                return newTable;
            }

            return _currentLevelIndex;
        }

        /// <summary>
        /// Reads the world's index config and keeps only entries marked live, numbering them in the
        /// order the dictionary values are enumerated; a missing config gives an empty list.
        /// Example: entries live, not live, live give two rows with liveIndex 0 and 1.
        /// </summary>
        public List<LevelIndexItem> GetLevelIndexTable (string world)
        {
            var resultTable = new List<LevelIndexItem> ();
            var configTable = configService.GetConfig (GetLevelIndexFileName (world));

            if (configTable != null) {
                int liveLevelIndex = 0;
                IEnumerable<JSONNode> levels = configTable.AsDictionary (null).Values;
                foreach (JSONNode level in levels) {

                    var isLive = level.GetBoolean (ISLIVE, false);
                    var isSoftlaunch = false;

                    var properLevel = (isLive || isSoftlaunch);
                    var properLiveIndex = isLive ? liveLevelIndex++ : -1;

                    if (properLevel) {
                        resultTable.Add (new LevelIndexItem () {
                            name = level.GetString (NAME),
                            isLive = isLive,
                            liveIndex = properLiveIndex
                        });
                    }
                }
            }

            return resultTable;
        }

        public ILevel GetLevelFromConfig (string world, int levelIndex)
        {
            var levelIndexTable = GetLevelIndexTable (world);

            // Only the upper bound is checked here; SetCurrentLevel clamps negative positions to 0
            // before calling.
            if (levelIndex >= levelIndexTable.Count) {
                Log.Error (string.Format ("LEVEL OUT OF RANGE LEVEL = {0} / WORLD = {1}", levelIndex, world));

                return null;
            }

            string levelName = levelIndexTable [levelIndex].name;

            return GetLevelFromConfig (world, levelName);
        }

        /// <summary>
        /// Looks the name up as a key in the world's levels config, and logs and returns null when
        /// that key is absent.
        /// </summary>
        public ILevel GetLevelFromConfig (string world, string levelName)
        {
            var levelsRootConfig = configService.GetConfig (GetLevelsFilename (world));
            JSONNode levelsJson = levelsRootConfig [levelName];

            if (levelsJson == null) {
                Log.Error ("LEVEL NOT FOUND: " + levelName + "!");

                return null;
            }

            var level = new Level (levelName, levelsJson);

            return level;
        }

        public void SetHardMode (int hardMode)
        {
            // The value is saved only when SetCurrentLevel next passes the progress to settings.
            currentLevelProgress.hardMode = hardMode;
        }

        public virtual void SetCurrentWorld (int index)
        {
            // Out-of-range positions are logged and leave all state unchanged, including the -1
            // that SetCurrentWorld(string) passes for an unknown id.
            if (index < 0 || index >= worlds.Count) {
                Log.Error ("INVALID WORLD INDEX: " + index, "There are only " + worlds.Count + " known worlds.");
                return;
            }

            Log.Info ("World change to " + worlds [index]);
            currentLevelProgress.world = index;
            // Rebuilt here so the parameterless GetLevelIndexTable returns the new world's table;
            // the stored level position is not reset.
            _currentLevelIndex = GetLevelIndexTable (worlds [index]);
            audioService.currentWorldIndex = index;
        }

        public void SetCurrentWorld (string world)
        {
            var index = worlds.IndexOf (world);
            SetCurrentWorld (index);
        }

        /// <summary>
        /// Progress, currentLevel and the saved settings change only after the level loads, so a
        /// failed lookup leaves all of them at their previous values.
        /// </summary>
        public void SetCurrentLevel (int index)
        {
            index = Math.Max (0, index);
            var level = GetLevelFromConfig (currentWorldId, index);
            if (level == null) {
                return;
            }
            Log.Info ("Level changed to " + index);
            currentLevelProgress.level = index;
            currentLevel = level;
            _currentLevelOldName = currentLevel.name;
            settings.progressive.SetCurrentLevel (currentLevelProgress);
        }

        /// <summary>
        /// World "forest" gives the levels config name "levels_forest" and the index config name
        /// "levels_forest_index".
        /// </summary>
        protected string GetLevelsFilename (string world)
        {
            return "levels_" + world;
        }

        protected string GetLevelIndexFileName (string world)
        {
            return GetLevelsFilename (world) + "_index";
        }

        /// <summary>
        /// Pads to at least two digits: 5 gives "05", while 123 stays "123".
        /// </summary>
        protected static string GetIndexString (int index)
        {
            return string.Format ("{0:00}", index);
        }
    }
}
