/*
 * Shows one row of the highscore table, with rank, name, formatted score, picture and hard-mode
 * badge, and lets the row's button send lives once. Init reloads all of this state because cells
 * are reused for different rows. OnClick turns the row off before raising onClick with the stored
 * id.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using UsedObject = Alsanor.Futurama.HighscoreItemData.FacebookSendType;

namespace Alsanor.Futurama {
	public class HighscoreItemView : TableViewCell {
		public TextMeshProUGUI nameLabel;
		public TextMeshProUGUI scoreLabel;
		public TextMeshProUGUI positionLabel;
		public Image friendPicture;
		public Image sendLifeIcon;
		public HardModeBadgeViewBase hardModeBadge;
		public Button button;
		public GameObject normalContainer;
		public GameObject currentUserContainer;

		string _facebookId;
		bool _sendAvailable;
		public event Action<string> onClick;

		/// <summary>
		/// Rank is index + 1, so the entry sorted to index 0 shows "1". When sendType is None, the
		/// send flag is cleared so OnClick will not fire. Otherwise the icon shows at half alpha
		/// when sending is not available. If sendLifeIcon is unassigned, the flag stays as itemData
		/// gave it.
		/// </summary>
		public void Init(HighscoreItemData itemData, string thousandsSeparator) {
			positionLabel.text = (itemData.index + 1).ToString();
			nameLabel.text = itemData.name;
			scoreLabel.text = Alsanor.Utils.NumberHelpers.FormatWithThousandsSeparator(itemData.score, thousandsSeparator);
			friendPicture.sprite = itemData.sprite;
			_facebookId = itemData.facebookId;
			_sendAvailable = itemData.sendAvailable;

			normalContainer.SetActive(!itemData.isLocalUser);
			currentUserContainer.SetActive(itemData.isLocalUser);

			button.enabled = _sendAvailable;

			if (sendLifeIcon != null) {
				if (itemData.sendType == UsedObject.None) {
					sendLifeIcon.gameObject.SetActive(false);
					_sendAvailable = false;
				} else {
					sendLifeIcon.gameObject.SetActive(true);
					Color color = Color.white;
					if (!itemData.sendAvailable) {
						color.a = 0.5f;
					}
					sendLifeIcon.color = color;
				}
			}

			hardModeBadge.SetHardMode(itemData.hardMode);
		}

		/// <summary>
		/// Called by Button in editor, dont remove/rename it!
		/// </summary>
		public void OnClick() {
			// The flag is cleared and the button disabled before onClick is raised, so further
			// clicks do nothing until the next Init.
			if (onClick != null && _sendAvailable) {
				_sendAvailable = false;
				button.enabled = _sendAvailable;
				if (sendLifeIcon != null) {
					sendLifeIcon.color = new Color (1f, 1f, 1f, 0.5f);
				}
				onClick(_facebookId);
			}
		}
	}
}
