/*
 * Credits view that runs pages from titles, texts and a time per page, then signals completion.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface ICreditsView : IWireableView
	{
		event System.Action onCreditsFinished;

		void Setup();

		void StartCredits(float timePerPage, List<string> titles, List<string> texts);
	}
}
