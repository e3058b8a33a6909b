/*
 * Contract for a Facebook connect button: setters for its label and flags, one click event, and a
 * readable canLogout flag and context.
 */
using Alsanor.Strange.Mediators;
using System;

namespace Alsanor.Futurama
{
	public interface IFacebookConnectButtonView : IMediatableView
	{
		event Action onClick;
		string loginButtonText{ set;}
		bool isActive{ set; }
		bool isVisible{ set; }
		bool canLogout { get; }
		FacebookConnectButtonView.Context GetContext();
	}
}
