/*
 * Board view that raises drag-start, drag and tap events with int arguments. It gates input
 * through acceptingInput, creates component views from a resource string with an optional id, and
 * adds touch colliders at x/y positions for indices.
 */
using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public interface IBoardView : Alsanor.Strange.Mediators.IMediatableView
	{
		event System.Action<int> onDragStarted;
		event System.Action<int, int> onDragged;
		event System.Action<int> onTapped;
		bool acceptingInput { get; set; }
		IComponentView CreateViewComponent(string resource, string id = null);
		void AddTouchCollider(float x, float y, int index);
	}
}
