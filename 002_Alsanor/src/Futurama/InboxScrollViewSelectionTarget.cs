/*
 * Callback target for inbox list selections, receiving a list of ids and a type string.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Alsanor.Futurama
{
	public interface InboxScrollViewSelectionTarget
	{
		void OnListItemSelected(List<string> id, string type);
	}
}
