/*
 * Contract for the pause menu: resume, quit, replay and sound events, with each sound toggle
 * raised as a string and a bool.
 */
using System;

namespace Alsanor.Futurama
{
	public interface IPauseView : IWireableView
	{
		event Action onResume;
		event Action onQuit;
		event Action onReplay;
		event Action <string, bool> onSound;
		event Action playButtonSound;
		event Action playCloseSound;

		string pausedTitleText{ set; }

		void InitSound (bool musicIsOn, bool soundIsOn);
	}
}
