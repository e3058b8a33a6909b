/*
 * Boss battle HUD that refreshes from progress, optionally animated, and returns a float. It also
 * toggles pause, fills health, triggers combo effects and reports combo animation activity.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IBossBattleHUDView : Alsanor.Strange.Mediators.IMediatableView
	{
		float Refresh(BossBattleProgress progress, bool animated);
		void SetPauseButtonActive(bool active);
		void AnimateHealthFillup();
		void TriggerComboEffect(PlayerTypeId currentPlayerId);
		void OnGameWon();
		bool comboAnimationActive { get; }
	}
}
