using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{

	/// <summary>
	/// Handles the modal and comic, depending on the players progress.
	/// Used instead of events when LevelEnded happens and member variables can not be set.
	/// </summary>
	public class HanldePostMatchModalAndComicSignal : Signal
	{}
}
