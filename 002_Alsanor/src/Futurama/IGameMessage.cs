/*
 * Stores a message type and level; Set defaults the level to zero.
 */
namespace Alsanor.Futurama
{
	public interface IGameMessage
	{
		GameMessageType type { get; }
		int messageLevel { get; }
		void Set(GameMessageType newType, int newMessageLevel = 0);
		void Reset();
	}
}
