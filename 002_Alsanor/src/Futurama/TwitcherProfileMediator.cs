/*
 * Mediates a character's profile screen, using the character name stored in shared UI state.
 * RefreshView fills the name, handle, bio and portrait from localization keys built from that
 * name, and switches to the system layout for "twitcher". The list shows only the feed entries
 * that belong to that character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Core.Localization;

namespace Alsanor.Futurama
{
	public class TwitcherProfileMediator : TwitcherBaseMediator<ITwitcherProfileView>
	{
		public TwitcherProfileMediator()
		{
		}

		public override void OnRegister()
		{
			base.OnRegister();
			this.view.onClose += OnClose;
			this.view.onHome += OnHome;
			this.view.onContacts += OnContacts;
			this.view.onShare += OnShare;
		}

		public override void OnRemove()
		{
			base.OnRemove();
			this.view.onClose -= OnClose;
			this.view.onHome -= OnHome;
			this.view.onContacts -= OnContacts;
			this.view.onShare -= OnShare;
		}

		public override void RefreshView()
		{
			var selectedCharacter = uiState.twitcher.selectedCharacter;

			// The "twitcher" character uses the system layout and also gets system entries in its
			// feed.
			this.view.isSystemProfile = (selectedCharacter == "twitcher");
            this.view.realName = localizationService.GetText(string.Format("twitcher_{0}_realname", selectedCharacter));
        	this.view.twitchName = "@" + localizationService.GetText(string.Format("twitcher_{0}_twitchername", selectedCharacter));
        	this.view.profileText = localizationService.GetText(string.Format("twitcher_{0}_bio", selectedCharacter));
			// The character name itself is passed as the portrait value.
			this.view.characterSprite = selectedCharacter;

            this.view.homeText = this.localizationService.GetText("twitcher_home");
            this.view.contactsText = this.localizationService.GetText("twitcher_contacts");
            this.view.shareButtonText = this.localizationService.GetText("twitcher_share");

            var itemData = GetTwitches();
            this.view.SetItems(itemData);
		}
		
		public List<TwitchViewData> GetTwitches()
		{
			var list = new List<TwitchViewData>();
			// Sorted in place by ascending time; the Reverse below lists the newest entries first,
			// as on the home screen.
			this.userFeed.items.Sort((a, b) => a.time.CompareTo(b.time));

            var systemCharacters = new HashSet<string> { "twitcher" };

            foreach (var item in this.userFeed.items)
			{
                TwitchBase twitch;
                if (this.twitcherConfig.twitches.TryGetValue(item.id, out twitch))
				{
                    //Add twitcher character profile
                    if(this.uiState.twitcher.selectedCharacter == "twitcher"){
                        this.AddSystemTwitch(systemCharacters, twitch, item, list);
                    }

                    // Only entries written by the selected character are added. For "twitcher",
                    // the entries from AddSystemTwitch are added as well.
                    if (twitch.author == this.uiState.twitcher.selectedCharacter){
                        list.Add(CreateTwitchViewData(twitch, item.dateTime));
                    }
				}
			}
            list.Reverse();
            return list;
		}
	}
}
