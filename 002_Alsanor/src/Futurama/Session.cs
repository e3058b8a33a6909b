/*
 * Tracks one play session: each AddPlayedLevel call counts a round and records its world/level
 * pair once in a set that HasPlayedLevel queries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class Session : ISession
    {
        public Session()
        {
            _playedLevels = new HashSet<Progress>();
        }

        public int roundsPlayed { get; private set; }

        HashSet<Progress> _playedLevels {get;set;}

        public bool HasPlayedLevel(int worldIndex, int levelIndex)
        {
            return _playedLevels.Contains(new Progress(){world = worldIndex,level = levelIndex});
        }

        public void AddPlayedLevel(int worldIndex, int levelIndex)
        {
            // Incremented before the duplicate check, so replaying a level still counts as a
            // round.
            roundsPlayed++;
            Progress newProgress = new Progress(){world = worldIndex,level = levelIndex};

            // A repeated pair leaves the set unchanged.
            if (_playedLevels.Contains(newProgress))
            {
                return;
            }
            else
            {
                _playedLevels.Add(new Progress(){world = worldIndex,level = levelIndex});
            }
        }
    }
}
