/*
 * Contract for the feedback popup: three write-only texts, with continue and quit raised as
 * separate events.
 */
using System;

namespace Alsanor.Futurama
{
	public interface IFeedbackView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
	{
		event System.Action onContinue;
		event System.Action onQuit;
		string titleText{ set; }
		string captionText{ set; }
		string continueText{ set; }
	}
}
