/*
 * Contract for the lives-added popup: three write-only texts, an icon index setter and a continue
 * event.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface ILivesAddedView : IWireableView
	{
		event Action onContinue;

		string titleText { set; }
		string purchaseSuccessfulText { set; }
		string buttonContinueText { set; }
		int iconIndex { set; }
	}
}
