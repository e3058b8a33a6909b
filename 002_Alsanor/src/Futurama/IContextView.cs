/*
 * Mediatable context view that returns its context and UI root views and sets a target frame rate.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface IContextView : Alsanor.Strange.Mediators.IMediatableView
	{
        IFuturamaContext GetContext();

	    /// <summary>
	    /// Returns an array, so a context may hold several UI roots.
	    /// </summary>
	    IUIRootView[] GetUIRootViews();

	    void SetTargetFrameRate(int targetFrameRate);
	}
}
