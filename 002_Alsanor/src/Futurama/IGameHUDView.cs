/*
 * Contract for the in-game HUD: callers refresh the score, objective progress and moves, each with
 * an animated flag, and the HUD raises pause, objective fly-up, completion and star events back to
 * them.
 */
using System.Collections.Generic;
using System;

namespace Alsanor.Futurama
{
	public interface IGameHUDView : IWireableView
	{
		event Action onPause;
		event Action onObjectiveFlyUpBegin;
		event Action onObjectiveFlyUpEnd;
		event Action onObjectiveCompleted;
		event Action<int> onStarReached;
		string movesText { set; }
		bool animationsActive { get; set; }
		
		void RefreshScore(int score, bool animated);
		void RefreshObjectiveProgress(List<ObjectiveProgress> progress, bool animated);
		/// <summary>
		/// Moves arrive already as a string, so formatting the number is left to the caller.
		/// </summary>
		void RefreshMoves(string moves, bool isWarning, bool animated);
		void ObjectiveItemScored(ObjectiveScored objectiveScored);
		void Init(bool isBossBattle, IList<int> starPosition, string thousandsSeparator, bool eventActive);
		void ShowGameMessage(string text, GameMessageType type);
		void SetPauseButtonActive(bool active);
	}
}
