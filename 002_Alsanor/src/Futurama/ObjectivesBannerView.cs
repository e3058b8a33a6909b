/*
 * Banner view listing level objectives or a boss character. The mediator sets one of these, then
 * Refresh plays the IN animation and updates the objective icons. Hide plays the OUT animation
 * with onContinue handed to it.
 */
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class ObjectivesBannerView : BannerView, IObjectivesBannerView
	{
		public event Action onContinue = delegate { };
		public event Action onClick = delegate { };

		public TextMeshProUGUI objectivesDescription;
		public ObjectiveCollectionView objectiveIconsRoot;

		public CharacterComponent bossCharacterComponent;

		private IList<ObjectiveProgress> _objectives;
		private bool _isHiding = false;

		public override void Refresh()
		{
			TriggerAnimation("IN", 0f);
			objectiveIconsRoot.UpdateProgressViews(_objectives, false);
			_isHiding = false;
		}

		public void OnClick()
		{
			onClick();
		}

		public void SetObjectives(List<ObjectiveProgress> objectives, string description)
		{
			bossCharacterComponent.gameObject.SetActive(false);

			objectivesDescription.text = description;
			_objectives = objectives;
		}

		public void SetBossCharacter(string name, string nameTranslation, string title)
		{
			bossCharacterComponent.gameObject.SetActive(true);

			bossCharacterComponent.SetCharacter(name, nameTranslation, "default_1", string.Empty, string.Empty);
			objectivesDescription.text = title;

			bossCharacterComponent.CenterSpriteVersionIfNoSpineCharacter();
			bossCharacterComponent.FixNeutralBoss();
		}

		public void Hide()
		{
			// The flag makes repeated calls, such as a click and a timeout, start only one OUT
			// animation until Refresh clears it.
			if (_isHiding)
			{
				return;
			}

			_isHiding = true;

			// Copies the event's current delegate, so handlers added after this point are not part
			// of the callback.
			Action hide = onContinue;

			TriggerAnimation("OUT", 0f, hide);
		}
	}
}
