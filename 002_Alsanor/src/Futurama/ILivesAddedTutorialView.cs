/*
 * Contract for the lives-added tutorial popup: five write-only texts and a continue event.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface ILivesAddedTutorialView : IWireableView
	{
		event Action onContinue;

		string titleText { set; }
		string freeLivesText { set; }
		string descriptionText { set; }
		string bucksText { set; }
		string buttonContinueText { set; }
	}
}
