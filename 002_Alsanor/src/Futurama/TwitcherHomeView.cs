/*
 * Table data source and view for the home feed. Cells are TwitchView instances, either reused from
 * the table or instantiated from the prefab. They are filled from the inherited _itemData list and
 * sized with TwitchView.GetHeight. Cell and button events are passed on unchanged to this view's
 * own events, which the home mediator subscribes to.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class TwitcherHomeView : TwitcherBaseView, ITableViewDataSource, ITwitcherHomeView
	{
        public TwitchView itemViewPrefab;
		public SpriteLibrary fakeFriendsImageLibrary;
		public TMPro.TextMeshProUGUI homeLabel;
		public TMPro.TextMeshProUGUI contactsLabel;

        public event Action<string> onCharacterClicked = character => { };
		public event Action onClose = () => { };
		public event Action<Rect> onShare = rect => { };
		public event Action onContacts = () => { };

        public string homeText
        {
            set
            {
                homeLabel.text = value;
            }
        }

        public string contactsText
        {
            set
            {
                contactsLabel.text = value;
            }
        }

		/// <summary>
		/// Stored instead of applied right away: each cell picks the text up when it is configured,
		/// so it must be set before cells are requested.
		/// </summary>
		public string shareButtonText
		{
			get;
			set;
		}

        public override TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
		{
			TwitchView twitchView = tableView.GetReusableCell(itemViewPrefab.reuseIdentifier) as TwitchView;
			// Events are subscribed only on newly created cells. A reused cell already carries its
			// handlers, and subscribing again would raise each click twice.
			if (twitchView == null) {
				twitchView = Instantiate(itemViewPrefab).GetComponent<TwitchView>();
				twitchView.onCharacterClicked += OnCharacterClicked;
				twitchView.onShareClicked += OnShareClicked;
			}

			if (index < this._itemData.Count)
			{
				var itemData = this._itemData[index];
				// The sprite is written into the shared data object before Init reads it.
				itemData.characterSprite = fakeFriendsImageLibrary.GetSpriteByName(itemData.author);
				twitchView.shareButtonText = this.shareButtonText;
				twitchView.Init(itemData);
			}
			else {
				// For an out-of-range index the cell is still returned, without Init, so it keeps
				// whatever content it last showed.
				Log.Warning("TWICHER HOME VIEW : REQUEST CELL INDEX OUT OF RANGE " + index);
			}
			return twitchView;
		}

        public override Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index)
		{
            var itemData = this._itemData[index];
            return new Vector2(tableView.TableContentWidth, TwitchView.GetHeight(itemData));
		}

        public void OnShareClicked(Rect rect)
		{
			this.onShare(rect);
		}

        public void OnContacts()
        {
            this.onContacts();
        }

        public void OnCharacterClicked(string character)
        {
            this.onCharacterClicked(character);
        }

        protected void OnDestroy()
        {
            itemViewPrefab = null;    
        }
        public void OnClose()
        {
            this.onClose();
        }

        /// <summary>
        /// Explicit interface member that forwards to the inherited SetItems.
        /// </summary>
        void ITwitcherHomeView.SetItems(List<TwitchViewData> data)
        {
            SetItems(data);
        }
	}
}
