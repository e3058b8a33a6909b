/*
 * Mediatable boost bar that raises onActivate with a BoostType and a Vector2. It shows the bubble,
 * toggles accept, applies an event type, updates buttons from per-type data and plays a trigger
 * animation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IBoostsView : Alsanor.Strange.Mediators.IMediatableView
	{
		event System.Action<BoostType, Vector2> onActivate;

		void ShowBubble(bool visible);
		void ActivateAcceptButton(bool isActive);

		void SetEvent(EventTypeId eventId);

		void UpdateBoostButtons(Dictionary<BoostType, BoostButtonView.Data> data);

		void PlayBoostTubeTriggerAnimation(BoostType type);
	}
}
