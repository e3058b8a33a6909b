/*
 * Mediatable boost bubble that raises cancel, accept and info events. Its layout comes from the
 * boost type and whether selections are needed, and it also takes texts and visibility.
 */
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IBoostBubbleView : Alsanor.Strange.Mediators.IMediatableView
	{
        event Action cancelBoost;
		event Action acceptBoost;
        event Action showBoostInfo;

		void SetLayout (BoostType type, bool requiresSelections);

		string infoBubbleText { set; }
		string buttonLabelText { set; }

		void SetVisibility(bool visible);
	}
}
