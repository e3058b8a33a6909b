using System.Collections;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// HUD of a boss battle: one progress view for the player and one for the boss, the pause
	/// button, and the attack animations of a colour combo.
	/// </summary>
	public class BossBattleHUDView : MediatableView, IBossBattleHUDView
	{
		public BossBattleProgressView userProgressView;
		public BossBattleProgressView bossProgressView;
		public GameObject pauseButton;
		/// <summary>
		/// Seconds a combo attack takes, and the delay a hit waits for it.
		/// </summary>
		public float comboAnimationDuration = 1f;

		public bool comboAnimationActive { get; private set; }

		/// <summary>
		/// Returns how long the update animates: zero when not animated.
		/// </summary>
		public float Refresh(BossBattleProgress progress, bool animated)
		{
			userProgressView.Refresh(progress.user);
			bossProgressView.Refresh(progress.boss);
			userProgressView.SetActive(progress.currentPlayerId == PlayerTypeId.User);
			bossProgressView.SetActive(progress.currentPlayerId != PlayerTypeId.User);
			return animated ? comboAnimationDuration : 0f;
		}

		public void SetPauseButtonActive(bool active)
		{
			pauseButton.SetActive(active);
		}

		public void AnimateHealthFillup()
		{
			userProgressView.AnimateHealthFillup();
			bossProgressView.AnimateHealthFillup();
		}

		/// <summary>
		/// The current player attacks; the other one is hit when the attack lands.
		/// </summary>
		public void TriggerComboEffect(PlayerTypeId currentPlayerId)
		{
			var attacker = currentPlayerId == PlayerTypeId.User ? userProgressView : bossProgressView;
			var defender = currentPlayerId == PlayerTypeId.User ? bossProgressView : userProgressView;
			attacker.PlayAttackAnimation(0f);
			defender.PlayHitAnimation(comboAnimationDuration * 0.5f);
			StopAllCoroutines();
			StartCoroutine(RunComboAnimation());
		}

		public void OnGameWon()
		{
			userProgressView.ShowWinCelebration();
			bossProgressView.ShowLoseAnimation();
		}

		private IEnumerator RunComboAnimation()
		{
			comboAnimationActive = true;
			yield return new WaitForSeconds(comboAnimationDuration);
			comboAnimationActive = false;
		}
	}
}
