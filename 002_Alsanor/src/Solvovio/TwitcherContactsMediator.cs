/*
 * Lists Twitcher contacts. GetContacts takes one entry per distinct author from the user's feed,
 * skipping items with no config entry and the "twitcher" author itself, and RefreshView passes the
 * list with header texts to the view. Clicking a contact stores it in shared UI state, sets the
 * back transition to contacts and opens the profile; showing this screen first sets the back
 * transition to home.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Alsanor.Solvovio
{	
	public class TwitcherContactsMediator : TwitcherBaseMediator<ITwitcherContactsView>
	{
		private static readonly Comparison<TwitcherUserFeed.Item> OldestFirstComparison = (a, b) => a.time.CompareTo(b.time);

		public override void OnRegister()
		{
			base.OnRegister();
			view.onClose += OnClose;
			view.onCharacterClicked += OnCharacterClicked;
		    view.onHome += OnHome;
		}

		public override void OnRemove()
		{
			base.OnRemove();
		    view.onClose -= OnClose;
		    view.onCharacterClicked -= OnCharacterClicked;
		    view.onHome -= OnHome;
		}

		protected override void OnShow()
		{
			uiState.twitcher.backTransition = HOME_TRANSITION;
			base.OnShow();
		}

		public override void RefreshView()
		{
			view.homeText = localizationService.GetText("twitcher_home");
			view.contactsText = localizationService.GetText("twitcher_contacts");

			view.SetItems(GetContacts());
		}

		public List<TwitchViewData> GetContacts ()
		{
			List<TwitchViewData> contacts = new List<TwitchViewData>();
			// Sorts the feed list in place, oldest first, so each author is kept at its oldest
			// item; the final reverse puts the author whose oldest item is newest on top. For
			// example, A@1, B@2, A@3 yields B, A.
			userFeed.items.Sort(OldestFirstComparison);
			
			HashSet<string> availableAuthors = new HashSet<string>{"twitcher"}; // Never show self in contact view

			foreach(TwitcherUserFeed.Item item in userFeed.items)
			{
				TwitchBase twitch;
				if(!twitcherConfig.twitches.TryGetValue(item.id, out twitch))
				{
					continue;
				}

				if(availableAuthors.Contains(twitch.author))
				{
					continue;
				}

				availableAuthors.Add(twitch.author);

				contacts.Add(new TwitchViewData()
				{
					author = twitch.author,
					realName = localizationService.GetText(string.Format("twitcher_{0}_realname", twitch.author)),
					twitcherName = localizationService.GetText(string.Format("twitcher_{0}_twitchername", twitch.author))
				});
			}

			contacts.Reverse();
			return contacts;
		}

		private void OnCharacterClicked (string character)
		{
			uiState.twitcher.selectedCharacter = character;
			uiState.twitcher.backTransition = CONTACT_TRANSITION;
			managedViewEvent.Dispatch("!ShowProfile");
		}
	}
}
