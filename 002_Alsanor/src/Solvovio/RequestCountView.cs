/*
 * Shows a request count in a label and hides the counter object when the count is zero or below.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
	public class RequestCountView : MediatableView, IRequestCountView
	{
		public TMPro.TextMeshProUGUI requestCountLabel;
		public GameObject requestCounter;

		public void SetRequestCount (int count)
		{
			// If either reference is unassigned, the call does nothing.
			if (requestCountLabel != null && requestCounter != null) {
				requestCountLabel.text = count.ToString ();
				requestCounter.gameObject.SetActive (count > 0);
			}
		}
	}
}
