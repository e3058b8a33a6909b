/*
 * Keeps three game state flags that Reset clears together.
 */
namespace Alsanor.Solvovio
{
    public class Game : IGame
    {

        public Game()
        {
        }

        public bool loaded { get; set; }

        public bool starting { get; set; }

        public bool wonBannerFinished { get; set; }

        public void Reset()
        {
            loaded = false;
            starting = false;
            wonBannerFinished = false;
        }
    }
}
