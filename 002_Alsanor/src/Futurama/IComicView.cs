/*
 * Declares two views. The comic view starts from a resource path and raises loaded, step,
 * finished, context-menu and out-animation events; it can restart, step, handle back and clean up.
 * The context menu view raises resume, share, replay and quit events with matching set-only
 * labels.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IComicContextMenuView : IWireableView
	{
		event System.Action onResume;
		event System.Action onShare;
		event System.Action onReplay;
		event System.Action onQuit;
		string resumeText { set; }
		string shareText { set; }
		string replayText { set; }
		string quitText { set; }
	}

	public interface IComicView : IWireableView
	{
		event System.Action<float, int> onComicLoaded;
		event System.Action<bool> onComicFinished;
		event System.Action<float, int> onNextStep;
		event System.Action onContextMenu;
		event System.Action onOutAnimation;

		/// <summary>
		/// showContextMenu decides at start whether the comic offers its context menu.
		/// </summary>
		void StartComic(string resourcePath, bool showContextMenu);
		void Cleanup();
		void OnBackbuttonPressed();
		void RestartComic();
		void StartNextStep();
	}
}
