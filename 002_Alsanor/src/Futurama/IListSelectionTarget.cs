/*
 * Unity event-system handler that is told the index of a selected list item.
 */
using UnityEngine.EventSystems;

namespace Alsanor.Futurama
{
	public interface IListSelectionTarget : IEventSystemHandler {
		void OnListItemSelected(int index);
	}
}
