/*
 * Drives one boss-battle HUD panel: a character portrait, a health bar with a trailing background
 * bar, combo color slots with checkmarks, and a name plate. Refresh is the entry point. Its first
 * call sets up the character, name text and world thumbnail once, and every call updates health
 * and combos from the player data. SetActive toggles the inactive overlay and the name-plate
 * animation only when the state changes. The attack, hit, win and lose methods each hand a clip
 * and the idle clip to characterComponent, with a delay. The background drain tween is kept in a
 * field so that only one runs at a time.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 0649

namespace Alsanor.Solvovio
{
	public class BossBattleProgressView : MonoBehaviour
	{
		private const float BACKGROUND_FILL_DURATION = 0.5f;
		private const float HEALTHBAR_UPDATE_THRESHOLD = 0.01f;		//ignores health changes smaller than 1 percent		
		private const string IDLE_ANIMATION = "BossIdle_1";
		private const string HIT_ANIMATION = "BossGotHit_1";
		private const string WIN_ANIMATION = "BossWin_1";
		private const string LOSE_ANIMATION = "BossLose_1";
		private const string ATTACK_ANIMATION = "BossAttack_1";

		public Image healthBar;
		public Image healthBarBackground;
		public Image[] comboColors;
		public GameObject[] checkmarks;
		public Image inactiveOverlay;
		public CharacterComponent characterComponent;
		public GameObject namePlate;
		public TextMeshProUGUI namePlateLabel;
		public Animation namePlateAnimation;
		public string namePlateInAnimation;
		public string namePlateOutAnimation;
		public GameObject colorContainer; 		//used to control visibility of the color containers
		public Sprite[] colorSprites;

		public Transform characterFlyTarget;

		public Image worldBackground;

		/// <summary>
		/// Guards the one-time setup in InitializeIfRequired. Awake resets it to false.
		/// </summary>
		private bool _initialized;

		/// <summary>
		/// Starts false, so a first SetActive(false) does nothing and the overlay keeps its scene
		/// state.
		/// </summary>
		private bool _isActive;
		
		/// <summary>
		/// Holds the running drain tween of the background bar, so that the next health drop can
		/// kill it before starting another.
		/// </summary>
		private Tweener _healthBarBackgroundTween;

		public void Awake()
		{
			_initialized = false;
			_isActive = false;
		}

		public void SetActive(bool isActive)
		{
			// Acting only on a change keeps repeated calls from restarting the name-plate
			// animation.
			if (isActive != _isActive)
			{
				_isActive = isActive;

				inactiveOverlay.enabled = !isActive;
				namePlateAnimation.Play(isActive ? namePlateInAnimation : namePlateOutAnimation);
			}
		}
		
		public void Refresh(BossBattleProgress.PlayerData playerProgress)
		{
			// This runs on every refresh but acts only the first time. Later changes to the
			// character, name or world in the data are not shown.
			InitializeIfRequired(playerProgress.characterId, playerProgress.namePlateText, playerProgress.worldId);
			UpdateHealthBar(playerProgress.relativeHealthAmount);
			
			UpdatedColorCombos(playerProgress.comboColorIds, playerProgress.comboColorIdsLeft);
		}

		private void InitializeIfRequired(CharacterId characterId, string namePlateText, string worldId)
		{
			if (!_initialized)
			{
				_initialized = true;
				characterComponent.SetCharacter(characterId.ToString(), characterId.ToString(), string.Empty, "HUD", string.Empty);
				characterComponent.SetSkeletonAnimation(IDLE_ANIMATION, loop: true);

				// A null name leaves whatever text the label already has.
				if (namePlateText != null)
				{
					namePlateLabel.text = namePlateText;
				}

				if (worldBackground != null)
				{
					// The thumbnail is looked up by worldId. A missing asset only logs a warning
					// and keeps the current sprite.
					var sprite = Resources.Load<Sprite>($"Graphics/WorldThumbnails/{worldId}");
					if (sprite != null)
					{
						worldBackground.sprite = sprite;
					}
					else
					{
						Log.Warning("BOSS BATTLE HUD : DID NOT FIND BACKGROUND FOR WORLD " + worldId);
					}
				}
			}
		}

		public void PlayAttackAnimation(float delay)
		{
			characterComponent.PlayAnimationAndReturnToIdeLoop(delay, ATTACK_ANIMATION, IDLE_ANIMATION);
		}

		public void PlayHitAnimation(float delay)
		{
			characterComponent.PlayAnimationAndReturnToIdeLoop(delay, HIT_ANIMATION, IDLE_ANIMATION);
		}

		public void ShowWinCelebration(float delay = 0f)
		{
			characterComponent.PlayAnimationAndReturnToIdeLoop(delay, WIN_ANIMATION, IDLE_ANIMATION);
		}
		
		public void ShowLoseAnimation(float delay = 0f)
		{
			characterComponent.PlayAnimationAndReturnToIdeLoop(delay, LOSE_ANIMATION, IDLE_ANIMATION);
		}

		public void AnimateHealthFillup()
		{
			// Resets the front bar to empty and tweens it to full over one second. The
			// zero-duration tween below puts the background bar at full at once.
			healthBar.fillAmount = 0f;
			healthBar.DOFillAmount(1, 1f).Play();
			
			//badly design asset requires background bar to not get filled up AND insta fill the background bar
			if (healthBarBackground != null)
			{
				healthBarBackground.DOFillAmount(1, 0f).Play();
			}
		}
		
		private void UpdateHealthBar(float relativeHealthAmount)
		{
			// Example: fill 0.50 and new value 0.505 differ by 0.005, which is under 0.01, so
			// nothing changes. A new value of 0.40 continues.
			if (Mathf.Abs(relativeHealthAmount - healthBar.fillAmount) < HEALTHBAR_UPDATE_THRESHOLD)
			{
				return;
			}
			
			bool isReducingHealth = relativeHealthAmount <= healthBar.fillAmount;
			// The front bar always jumps straight to the new value. A drop lets the background bar
			// drain behind it over 0.5 seconds, while a rise snaps the background so it does not
			// lag.
			healthBar.fillAmount = relativeHealthAmount;

			if (healthBarBackground != null)
			{
				if (isReducingHealth)
				{
					// Kills the previous drain so it stops pulling the fill toward an older value.
					_healthBarBackgroundTween?.Kill();
					_healthBarBackgroundTween = healthBarBackground.DOFillAmount(relativeHealthAmount, BACKGROUND_FILL_DURATION).Play();
				}
				else
				{
					healthBarBackground.fillAmount = relativeHealthAmount;
				}
			}
		}
		
		private void UpdatedColorCombos(System.Collections.Generic.List<ColorId> comboColorIds, System.Collections.Generic.List<ColorId> comboColorIdsLeft)
		{
			// With no combo colors the whole slot container is hidden.
			colorContainer.SetActive(comboColorIds.Count != 0);
			
			for (var i = 0; i < comboColors.Length; i++)
			{
				if (i < comboColorIds.Count)
				{
					comboColors[i].gameObject.SetActive(true);
					// The ColorId integer value indexes colorSprites, so the sprites must be
					// ordered like the enum and cover every value used.
					comboColors[i].sprite = colorSprites[(int) comboColorIds[i]];
					// A slot is checked once its color is no longer in the remaining list. For
					// example, combo [Red, Blue] with left [Blue] checks Red only. checkmarks
					// needs at least as many entries as comboColors.
					checkmarks[i].SetActive(!comboColorIdsLeft.Contains(comboColorIds[i]));
				}
				else
				{
					// Slots past the combo length are hidden. Combo colors beyond
					// comboColors.Length are not shown.
					comboColors[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
