/*
 * Contract for the highscore list: set the scores with an index to center on, refresh them, and
 * receive item clicks as strings.
 */
using System.Collections.Generic;
using System;

namespace Alsanor.Futurama
{
	public interface IHighscoreView : Alsanor.Strange.Mediators.IMediatableView
	{
		event Action <string> onItemClicked;
		string thousandsSeparator { set; }

		void SetScores(List<HighscoreItemData> scores, int centerOnIndex);
		void Refresh();
	}
}
