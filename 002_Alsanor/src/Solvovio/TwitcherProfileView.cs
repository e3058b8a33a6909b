/*
 * The profile screen of the twitcher. Setters write straight into labels, images and the profile
 * switcher. Table cells come from the TwitchView prefab, and each post gets an author sprite plus
 * a share handler. Button methods raise plain events for a mediator to handle.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Tacticsoft;

namespace Alsanor.Solvovio
{
    public class TwitcherProfileView : TwitcherBaseView, ITableViewDataSource, ITwitcherProfileView
    {
        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public event Action onClose = new Action (delegate { }); 
        public event Action onHome = new Action (delegate { });
        public event Action onContacts = new Action (delegate { });
        public event Action<Rect> onShare = new Action<Rect> (delegate(Rect a) { });

        public TwitchView itemViewPrefab;
        public SpriteLibrary fakeFriendsImageLibrary;
        
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI twitcherNameLabel;
        public TextMeshProUGUI profileTextLabel;
        public Image characterImage;
        public TextMeshProUGUI homeLabel;
        public TextMeshProUGUI contactsLabel;

        public ProfileSwitcher profileSwitcher;
      
        public string realName
        {
            set
            {
                nameLabel.text = value;
            }
        }

        public string twitchName
        {
            set
            {
                twitcherNameLabel.text = value;
            }
        }

        public string profileText
        {
            set
            {
                profileTextLabel.text = value;
            }
        }

        public string characterSprite
        {
            set
            {
                // The value is the sprite's name in the library, not a path.
                characterImage.sprite = fakeFriendsImageLibrary.GetSpriteByName(value);
            }
        }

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
        /// Copied into each cell as the cell is handed out, so it should be set before the table
        /// reloads.
        /// </summary>
        public string shareButtonText { get; set; }

        /// <summary>
        /// Write-only. It switches the profile switcher between its two states.
        /// </summary>
        public bool isSystemProfile { set { profileSwitcher.SetProfile(value); } }

        public override TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
        {
            // A cell is reused by its reuse identifier when the table has one, and a new one is
            // created from the prefab otherwise.
            TwitchView item = (tableView.GetReusableCell(itemViewPrefab.reuseIdentifier) as TwitchView);

            if(item == null)
            {
                item = Instantiate(itemViewPrefab).GetComponent<TwitchView>();
            }

            if(index < _itemData.Count)
            {
                var itemData = _itemData[index];
                // The sprite is looked up by author name and written onto the stored entry before
                // the cell is initialized.
                itemData.characterSprite = fakeFriendsImageLibrary.GetSpriteByName(itemData.author);
                
                // The handler is removed before being added each time a cell is handed out, so a
                // reused cell holds it only once.
                item.onShareClicked -= OnShareClicked;
                item.onShareClicked += OnShareClicked;
                item.shareButtonText = shareButtonText;
                item.Init(itemData);
            }
            else
            {
                // An index out of range still returns the cell, uninitialized, after logging a
                // warning.
                Log.Warning("TWICHER HOME VIEW : REQUEST CELL INDEX OUT OF RANGE " + index, string.Empty);
            }
                
            return item;
        }
            
        public override Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index)
        {
            TwitchViewData data = _itemData[index];
            // Each cell spans the table's content width, and its height comes from the post's
            // data.
            return new Vector2(tableView.TableContentWidth, TwitchView.GetHeight(data));
        }

        public void OnShareClicked(Rect rect)
        {
            onShare(rect);
        }

        protected void OnDestroy()
        {
            itemViewPrefab = null;
        }
            
        public void OnClose()
        {
            onClose();
        }

        public void OnHome()
        {
            onHome();
        }

        public void OnContacts()
        {
            onContacts();
        }

        /// <summary>
        /// Explicit implementation of the interface that forwards to the base SetItems, so it keeps
        /// the reload-only-on-change check.
        /// </summary>
        void ITwitcherProfileView.SetItems(List<TwitchViewData> data)
        {
            SetItems(data);
        }
    }
}
