/*
 * Keeps one user's level progress: best scores per world and level, a history of attempt counts, a
 * companion charge multiplier, the furthest Progress reached and a hard-mode flag. SetScore grows
 * the score grid on demand and moves levelProgress forward. The unlock checks compare against the
 * position that follows levelProgress. UpdateNetwork merges an export of the local state with
 * incoming JSON, rebuilds every field from the merged result and returns it. ExportToNetwork
 * writes the same keys, so the two methods must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Monads;
using Alsanor.Modules.Logging;
using Alsanor.Modules.Logging.Extensions;
using Alsanor.Services.Identity;
using Alsanor.Services.Logic;
using Alsanor.Util;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Individual user object.
    /// </summary>
    public class UserBase : IUserBase
    {
        /// <summary>
        /// Sentinel that highestLevelIndex returns while levelScores is empty; hasPlayed tests
        /// against it.
        /// </summary>
        public const int NO_LEVEL_PLAYED_INDEX = -1;
        //Network keys
        public const string KEY_LEVEL_SCORES = "levelScores";
        public const string KEY_LEVEL_ATTEMPTS_HISTORY = "levelAttemptsHistory";
        public const string KEY_COMPANION_CHARGE_MULTIPLIER = "companionChargeMultiplier";
        public const string KEY_LEVEL_PROGRESS = "levelProgress";
        public const string KEY_HARDMODE_ACTIVE = "hardModeActive";


        /// <summary>
        /// Reset gives every field its starting value, so a new user has no scores and a single
        /// attempts entry.
        /// </summary>
        public UserBase()
        {
            Reset();
        }


        /// <summary>
        /// Clamps at 0, so a progress with a negative world still reports world 0.
        /// </summary>
        public int highestWorldIndex { get { return Math.Max(levelProgress.world, 0); } }
        /// <summary>
        /// An empty score list takes precedence over levelProgress. Otherwise this is the level of
        /// the furthest Progress, not a count of levels in any world.
        /// </summary>
        public int highestLevelIndex { get { return levelScores.Count <= 0 ? NO_LEVEL_PLAYED_INDEX : levelProgress.level; } } 
        public Progress levelProgress { get; set; }
        public bool hardModeActive { get; set; }

        /// <summary>
        /// Set by EnsureLevelEntry whenever a level slot is added; nothing in this class clears it
        /// again.
        /// </summary>
        public bool isMaxLevelNew { get; set; }
        public List<List<int>> levelScores { get; set; }
        public List<int> levelAttemptsHistory { get; set; }
        public float companionChargeMultiplier { get; set; }


 
        public bool hasPlayed { get { return highestLevelIndex != NO_LEVEL_PLAYED_INDEX; } }

        protected void Reset()
        {
            levelScores = new List<List<int>>();
            // Starts with one 0 entry. GetAverageLevelAttempts never reads the last entry, so a
            // new history averages to 0.
            levelAttemptsHistory = new List<int> { 0 };
            companionChargeMultiplier = 1.0f;
            levelProgress = new Progress();
            hardModeActive = false;
        }

        /// <summary>
        /// Returns true only for a strictly higher score. With 500 stored, a score of 500 returns
        /// false and keeps 500, while 650 is stored and returns true. Unplayed slots are padded
        /// with 0, so any positive first score counts as new.
        /// </summary>
        public bool SetScore(int worldIndex, int levelIndex, int score)
        {
            //make sure the entry is there, then add or update the score however you may have to sit on highest value
            EnsureScoreEntry( worldIndex, levelIndex );

            var highscore = GetScore(worldIndex, levelIndex);
            var isNewHighscore = highscore < score;
            if (isNewHighscore)
                levelScores[worldIndex][levelIndex] = score;

            return isNewHighscore;
        }

        public int GetScore(int worldIndex, int levelIndex)
        {
            // Out-of-range indices read as 0, the same value padded slots hold, so callers cannot
            // tell an unplayed padded slot from one that was never created.
            return worldIndex < levelScores.Count && levelIndex < levelScores[worldIndex].Count
                ? levelScores[worldIndex][levelIndex] : 0;
        }

        public bool HasScore(int worldIndex, int levelIndex)
        {
            // Only a score above 0 counts, so padded slots and missing slots both report false.
            return worldIndex < levelScores.Count && levelIndex < levelScores[worldIndex].Count
                ? levelScores[worldIndex][levelIndex] > 0
               : false;
        }

        /// <summary>
        /// Averages at most numberOfEntriesUsed entries just before the last one; the last entry is
        /// never included. Example: history [2, 4, 6, 1] with 2 gives startIndex 4-1-2 = 1, sums
        /// 4+6 over two entries and returns 5. With one entry or an empty list the loop never runs,
        /// and 0 is returned.
        /// </summary>
        public float GetAverageLevelAttempts(int numberOfEntriesUsed)
        {
            var average = 0.0f;

            var sumOfAttempts = 0.0f;
            var numberOfLevelAttempts = 0.0f;
            var startIndex = levelAttemptsHistory.Count - 1 - numberOfEntriesUsed;
            startIndex = Math.Max(startIndex, 0);

            for (var i = startIndex; i < levelAttemptsHistory.Count - 1; i++)
            {
                sumOfAttempts += levelAttemptsHistory[i];
                numberOfLevelAttempts++;
            }

            if (numberOfLevelAttempts > 0.0f)
            {
                average = sumOfAttempts / numberOfLevelAttempts;
            }

            return average;
        }

        /// <summary>
        /// Pads levelScores up to the given indices and then raises levelProgress to this position
        /// if it compares greater. The candidate Progress always has hardMode 0.
        /// </summary>
        private void EnsureScoreEntry( int worldIndex, int levelIndex, int defaultValue = 0)
        {
            EnsureWorldEntry( worldIndex, levelScores );
            EnsureLevelEntry( levelIndex, levelScores[worldIndex], defaultValue );

            var progress = new Progress
            {
                hardMode = 0,
                world = worldIndex,
                level = levelIndex
            };
            if ( progress > levelProgress )
                levelProgress = progress;

        }

        protected void EnsureWorldEntry( int worldIndex, List<List<int>> list )
        {
            // Adds one empty world per pass until index worldIndex exists; for example, Count 1
            // with worldIndex 3 adds three lists.
            while ( list.Count < worldIndex + 1 )
            {
                list.Add( new List<int>() );
            }
        }

        protected void EnsureLevelEntry( int levelIndex, List<int> list, int defaultValue )
        {
            // Fills every gap with defaultValue. For example, scoring level 4 in an empty world
            // adds five slots and sets isMaxLevelNew.
            while ( list.Count < levelIndex + 1 )
            {
                isMaxLevelNew = true;
                list.Add( defaultValue );
            }
        }


        public int GetCurrentHardMode()
        {
            // The stored hard-mode value counts only while hardModeActive is set; otherwise 0 is
            // returned.
            return hardModeActive ? levelProgress.hardMode : 0;
        }

        /// <summary>
        /// Returns if level has already been unlocked (passed earlier)
        /// </summary>
        /// <param name="progress"></param>
        /// <returns></returns>
        public bool HasUnlockedLevel( Progress progress )
        {
            // Anything up to and including levelProgress.Next() counts as unlocked, so the
            // position Next() returns is itself open.
            return progress <= levelProgress.Next();
        }

        /// <summary>
        /// Returns if world has already been unlocked (passed earlier)
        /// </summary>
        /// <param name="worldIndex"></param>
        /// <returns></returns>
        public bool HasUnlockedWorld( int worldIndex )
        {
            // Tests the world's first level, at the current hard-mode value, against
            // levelProgress.Next().
            return new Progress { hardMode = GetCurrentHardMode(), world = worldIndex, level = 0 } <= levelProgress.Next();
        }



        /// <summary>
        /// Handle sync with networkparameters.
        /// Merges the local data with the network data.
        /// </summary>
        /// <param name="data">JSON network parameters dict</param>
        public virtual JSONNode UpdateNetwork(JSONNode data)
        {
            // The export must be taken before any field is cleared below, because the merge needs
            // the current local state.
            JSONNode localData = ExportToNetwork();

            //just overwrite everything we have with the new values
            //in addition to that: make sure everything we have that is not contained in new values is still staying in there
            //so find what we have and what we will overwrite -> new values plus everything in that we don't have yet
            data = MergeData(localData, data);

            JSONArray JSON_levelScores = data.GetCollection( KEY_LEVEL_SCORES );
            // The lists are cleared and refilled, so whatever the merged arrays hold replaces the
            // local contents entirely.
            levelScores.Clear();
            // Starts at -1 and is incremented right after each world list is added, which keeps it
            // equal to that list's index.
            var worldIndex = -1;
            foreach ( var world in JSON_levelScores )
            {
                levelScores.Add( new List<int>() );
                ++worldIndex;

                foreach ( var level in world.AsCollection() ) {
                    var score = level.AsInt();
                    levelScores[worldIndex].Add( score );
                }
            }

            JSONArray JSON_levelAttemptsHistory = data.GetCollection( KEY_LEVEL_ATTEMPTS_HISTORY );
            levelAttemptsHistory.Clear();
            foreach ( var level in JSON_levelAttemptsHistory ) {
                levelAttemptsHistory.Add( level.AsInt() );
            }

            // The current value is the fallback, so an absent key keeps the local multiplier;
            // hardModeActive below works the same way.
            companionChargeMultiplier = data.GetFloat( KEY_COMPANION_CHARGE_MULTIPLIER, companionChargeMultiplier );

            // A fresh Progress is created before Update, so no field of the old progress can carry
            // over.
            levelProgress = new Progress();
            levelProgress.Update( data.GetNode( KEY_LEVEL_PROGRESS ) );

            hardModeActive = data.GetBoolean( KEY_HARDMODE_ACTIVE, hardModeActive );

            // Returns the merged node, not the data argument as passed in.
            return data;
        }


        private JSONNode MergeData(JSONNode localData, JSONNode data)
        {
            var mergeHandler = new UserDataMergeHandler();
            return mergeHandler.MergeDictionaries(localData, data);
        }


        /// <summary>
        /// Exports the network data as JSONObject.
        /// </summary>
        /// <returns>JSONObject containing the network data</returns>
        public virtual JSONNode ExportToNetwork()
        {
            var dict = JSON.Factory.CreateObjectAsNode();

            dict.Add( KEY_LEVEL_SCORES, levelScores );
            dict.Add( KEY_LEVEL_ATTEMPTS_HISTORY, levelAttemptsHistory ); 
            dict.Add( KEY_COMPANION_CHARGE_MULTIPLIER, companionChargeMultiplier );
            // Progress is written in its serialized form, which UpdateNetwork reads back through
            // Progress.Update.
            dict.Add( KEY_LEVEL_PROGRESS, levelProgress.Serialize() );
            dict.Add( KEY_HARDMODE_ACTIVE, hardModeActive );
           
            return dict;
        }
    }
}
