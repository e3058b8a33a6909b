/*
 * Table cell for one feed entry, drawn either in a standard style (portrait, names, time, likes)
 * or in a system style (text and time only). Init shows the matching sub-view, fills it and sizes
 * it with the static GetHeight. The table also calls GetHeight to size rows, so cell and row
 * heights agree. A portrait click raises onCharacterClicked with the stored author. The share
 * button hides itself and raises onShareClicked with the cell's screen rectangle.
 */
using System;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public class TwitchView : TableViewCell
	{
        const float STANDARD_HEIGHT = 324f;
        const float SYSTEM_HEIGHT = 260f;
        /// <summary>
        /// Text longer than this many characters makes the entry taller; see GetHeight.
        /// </summary>
        const int HEIGHT_ADJUSTMENT_TRESHOLD = 100;
        const float HEIGHT_INSCREASE_STEP = 20f;
        const float CHARACTER_PER_HEIGHT_STEP = 20f;
        const float DISABLE_SHARE_BUTTON_DURATION = 0.3f;

		public GameObject standardView;
        public GameObject systemView;
        public TMPro.TextMeshProUGUI nameLabel;
		public TMPro.TextMeshProUGUI standardTimeLabel;
		public TMPro.TextMeshProUGUI standardTextLabel;
        public TMPro.TextMeshProUGUI systemTextLabel;
        public TMPro.TextMeshProUGUI systemTimeLabel;
        public TMPro.TextMeshProUGUI likesLabel;
        public Image characterImage;

        public GameObject shareButton;
        public TMPro.TextMeshProUGUI shareButtonLabel;

		string _author;

        public event Action<string> onCharacterClicked = character => { };
        public event Action<Rect> onShareClicked = rect => { };

        public string shareButtonText
        {
            set
            {
                shareButtonLabel.text = value;
            }
        }

        public void Init(TwitchViewData itemData)
		{
			// The table reuses cells, so a share button hidden by an earlier share click is shown
			// again here.
			shareButton.SetActive(true);
			standardView.SetActive(itemData.style == TwitchViewStyle.Standard);
			systemView.SetActive(itemData.style == TwitchViewStyle.System);
			_author = itemData.author;

			Vector2 newSizeDelta;
			switch(itemData.style){
				case TwitchViewStyle.Standard:
					characterImage.sprite = itemData.characterSprite;
					// TextMeshPro rich text: the real name at size 50, then the handle in grey
					// with an "@" prefix.
					nameLabel.text = "<size=50>" + itemData.realName + "</size> <#a0a0a0>@" + itemData.twitcherName + "</color>";
					standardTimeLabel.text = itemData.time;
					standardTextLabel.text = itemData.text;
					likesLabel.text = itemData.likes;

					newSizeDelta = (standardView.transform as RectTransform).sizeDelta;
                	newSizeDelta.y = GetHeight(itemData);
                	(standardView.transform as RectTransform).sizeDelta = newSizeDelta;
				break;
				case TwitchViewStyle.System:
					systemTextLabel.text = itemData.text;
					systemTimeLabel.text = itemData.time;
					
					newSizeDelta = (systemView.transform as RectTransform).sizeDelta;
                	newSizeDelta.y = GetHeight(itemData);
                	(systemView.transform as RectTransform).sizeDelta = newSizeDelta;
				break;
			}
        }

        /// <summary>
        /// Starts from the base height for the style and adds 20 units for every 20 characters
        /// beyond 100. Example: a standard entry of 150 characters has 50 extra, 50 / 20 = 2.5
        /// steps, so the height is 324 + 50 = 374. The division is done in float, so partial steps
        /// count and nothing is rounded.
        /// </summary>
        public static float GetHeight(TwitchViewData itemData)
        {
			// A style that matches neither case starts from 0.
			float reusableParamsHeight = 0;
			switch(itemData.style){
				case TwitchViewStyle.Standard:
					reusableParamsHeight = STANDARD_HEIGHT;
				break;
				case TwitchViewStyle.System:
					reusableParamsHeight = SYSTEM_HEIGHT;
				break;
			}

			if (itemData.text.Length > HEIGHT_ADJUSTMENT_TRESHOLD)
			{
				var extraCharCount = itemData.text.Length - HEIGHT_ADJUSTMENT_TRESHOLD;
				reusableParamsHeight = reusableParamsHeight + (HEIGHT_INSCREASE_STEP * (extraCharCount / CHARACTER_PER_HEIGHT_STEP));
			}
			return reusableParamsHeight;
        }

        public void OnCharacterClicked()
        {
            this.onCharacterClicked(_author);
        }

        public void OnShareClicked()
		{
			var rectTrans = transform as RectTransform;
			// The point built from rect.x and rect.y is the rect's minimum corner in local space,
			// moved to world space like min and max.
			Vector3 topLeft = rectTrans.TransformPoint(new Vector2(rectTrans.rect.x, rectTrans.rect.y));
			Vector3 min = rectTrans.TransformPoint(rectTrans.rect.min);
			Vector3 max = rectTrans.TransformPoint(rectTrans.rect.max);

            // The camera is looked up by the "UICamera" tag on each click and used to project the
            // world points to screen pixels.
            var uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
            var topLeftScreenPos = uiCamera.WorldToScreenPoint(topLeft);
            var minScreenPos = uiCamera.WorldToScreenPoint(min);
            var maxScreenPos = uiCamera.WorldToScreenPoint(max);

			shareButton.SetActive(false);
            // The rectangle's position is that corner's screen point, and its size is the screen
            // distance from the min corner to the max corner.
            this.onShareClicked(new Rect((Vector2)topLeftScreenPos, maxScreenPos - minScreenPos));
        }
	}
}
