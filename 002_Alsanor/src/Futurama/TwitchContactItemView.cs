/*
 * Table cell for one contact row. Init copies the names and sprite from a TwitchViewData into the
 * labels and keeps the author id, which a character click passes to subscribers of
 * onCharacterClicked.
 */
using System;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public class TwitchContactItemView : TableViewCell
	{
        public GameObject standartContainer;
        public TMPro.TextMeshProUGUI realnameLabel;
        public TMPro.TextMeshProUGUI twitchernameLabel;
        public Image characterImage;
		string _author;

		/// <summary>
		/// Starts as an empty lambda, so raising the event needs no null check when nobody has
		/// subscribed.
		/// </summary>
		public event Action<string> onCharacterClicked = character => { };

        public void Init(TwitchViewData itemData)
		{
			_author = itemData.author;
            characterImage.sprite = itemData.characterSprite;
            realnameLabel.text = itemData.realName;
			twitchernameLabel.text = "@"+itemData.twitcherName;
        }

        /// <summary>
        /// Returns the container's current height without reading the item data, so every row gets
        /// the same size.
        /// </summary>
        public float GetHeight(TwitchViewData itemData)
		{
			return (standartContainer.transform as RectTransform).sizeDelta.y;
        }

	    public void OnCharacterClicked()
		{
			this.onCharacterClicked(_author);
		}
	}
}
