using Alsanor.Strange.Mediators;
using System;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The UI root for the menus handles different orientations.
	/// This interface means that the menu view will be notified
	/// and called with Hide() functions when we transition between
	/// landscape and portrait mode. The application is contained in the
	/// IGameContextView and is handled differently.
	/// 
	/// </summary>
	public interface IManagedView:IOrientatedView, IMediatableView
	{
		/// <summary>
		/// The transition state is injected. Hide reports completion through a callback so that
		/// callers can wait for the out transition.
		/// </summary>
		IUITransitionState uiTransitionState { set; }

		void Show();
		/// <summary>
		/// Callers should wait for the callback before they show the next view.
		/// </summary>
		void Hide(Action callback);
	}
}
