/*
 * Shows or hides the request counter object, and raises onMetaMapOpen whenever OnMetaMapOpen is
 * called so that subscribers can react.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class MetaMapNotificationBubbleView : MediatableView, IMetaMapNotificationBubbleView
	{
				public GameObject requestCounter;

				public event Action onMetaMapOpen = delegate { };

		public void SetNotification(bool active)
		{
			requestCounter.gameObject.SetActive(active);
		}

		public void OnMetaMapOpen()
		{
			onMetaMapOpen();
		}
	}
}
