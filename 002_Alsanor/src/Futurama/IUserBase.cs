/*
 * Holds the progress side of a user: highest world and level, current Progress, level scores as
 * nested lists per world, and a history of level attempts. Its methods set and query scores by
 * world and level index, check unlock state, and average a given number of attempt entries.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public interface IUserBase
    {
        int highestWorldIndex { get; }
        int highestLevelIndex { get; }
        Progress levelProgress { get; set; }
        List<List<int>> levelScores { get; }
        List<int> levelAttemptsHistory { get; }

        float companionChargeMultiplier { get; set; }
        bool hasPlayed { get; }
        bool SetScore(int worldIndex, int levelIndex, int score);
        int GetScore(int worldIndex, int levelIndex);
        bool HasScore(int worldIndex, int levelIndex);
        float GetAverageLevelAttempts(int numberOfEntriesUsed);
        int GetCurrentHardMode();
        bool HasUnlockedLevel(Progress progress);
        bool HasUnlockedWorld(int worldIndex);
        JSONNode UpdateNetwork(JSONNode data);
    }
}
