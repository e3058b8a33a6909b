/*
 * Keeps the highest-valued message type set so far: Set overwrites both type and level only when
 * the new type is not lower, and Reset returns the type to None.
 */
namespace Alsanor.Futurama
{
    public class GameMessage : IGameMessage
    {
        public GameMessageType type { get; private set; }
        public int messageLevel { get; private set; }

        public void Set(GameMessageType newType, int newMessageLevel = 0)
        {
            if (newType >= type)
            {
                type = newType;
                messageLevel = newMessageLevel;
            }
        }

        public void Reset()
        {
            type = GameMessageType.None;
        }
    }
}
