using Alsanor.Strange.Mediators;
using UnityEngine;
using System;

namespace Alsanor.Futurama
{
	/// <summary>
	/// View containers that require to be hidden or animated out of the visible area when the phone screen changes orientation must
	/// inherit from this interface.
	/// </summary>
	public interface IOrientatedView : IMediatableView
	{
		/// <summary>
		/// wireUp and tearDown let mediators attach to and detach from the view that is active now.
		/// </summary>
		event Action wireUp;
		event Action tearDown;
		/// <summary>
		/// Return the current visible view that can be manipulated.
		/// </summary>
		/// <value>The current view.</value>
		IMediatableView currentView
		{
			get;
		}
		/// <summary>
		/// This function will be called by the UIRootMediator when there is an orientation change.
		/// </summary>
		/// <param name="orientation">Orientation.</param>
		void SetOrientation(ScreenOrientation orientation);
	}
}
