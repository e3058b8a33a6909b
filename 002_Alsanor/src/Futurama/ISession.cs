/*
 * Session contract: a rounds counter and played-level bookkeeping keyed by world and level index.
 */
namespace Alsanor.Futurama
{
    public interface ISession
    {
        int roundsPlayed { get; }

        bool HasPlayedLevel(int worldIndex, int levelIndex);
        void AddPlayedLevel(int worldIndex, int levelIndex);
    }
}
