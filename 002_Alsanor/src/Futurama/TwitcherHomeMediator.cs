/*
 * Mediates the home feed screen. It wires view events to handlers on register and unwires them on
 * remove, and on refresh it fills the localized labels and the feed list. Showing the screen
 * records the open time, saves, ends the loading screen and reports how the screen was reached.
 * Selecting a character or contacts first stores the back transition in shared UI state, which the
 * next screen reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Core.Localization;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class TwitcherHomeMediator : TwitcherBaseMediator<ITwitcherHomeView>
	{
		private const float OPEN_TIME_OFFSET = 1f;

		public TwitcherHomeMediator()
		{
		}

		public override void OnRegister()
		{
			base.OnRegister();
			this.view.onClose += OnClose;
			this.view.onCharacterClicked += OnCharacterClicked;
			this.view.onShare += OnShare;
			this.view.onContacts += OnContacts;
        }

		public override void OnRemove()
		{
			base.OnRemove();
			this.view.onClose -= OnClose;
			this.view.onCharacterClicked -= OnCharacterClicked;
			this.view.onShare -= OnShare;
			this.view.onContacts -= OnContacts;
        }

        public override void RefreshView()
		{
            this.view.homeText = this.localizationService.GetText("twitcher_home");
            this.view.contactsText = this.localizationService.GetText("twitcher_contacts");
            this.view.shareButtonText = this.localizationService.GetText("twitcher_share");
            this.view.SetItems(GetTwitches());
		}

        protected override void OnShow()
        {
            base.OnShow();
            // The stored open time is one minute ahead of the current time.
            this.userFeed.lastTwitchOpenTime = Alsanor.ThreadSafe.Time.Now().AddMinutes(1);
            this.twitcherDataService.SaveAndSync();
            this.uiState.twitcher.backTransition = CLOSE_TWITCHER_TRANISITION;
            // Ends the loading screen that ContinueToTwitcher in the notification mediator starts
            // before it dispatches "!ShowTwitcher".
            this.loadingScreenService.FinishLoading();

            this.TrackOpeningTwitcher();
        }

        private void TrackOpeningTwitcher()
        {
            // The source is reset to None after tracking, so the event fires once for each entry
            // from an outside source and not on every later show.
            if (this.uiState.twitcher.source != UIState.Twitcher.Source.None)
            {
                this.trackingService.TrackEvent("Twitcher", new Dictionary<string, object>{
                    { "st1", "Open"},
                    { "st2", this.uiState.twitcher.source.ToString()},
                });

                this.uiState.twitcher.source = UIState.Twitcher.Source.None;
            }
        }

		public List<TwitchViewData> GetTwitches()
		{
			var list = new List<TwitchViewData>();
			// Sorts the shared feed in place by ascending time; the final Reverse then puts the
			// newest entries first.
			this.userFeed.items.Sort((a, b) => a.time.CompareTo(b.time));
			var systemCharacters = new HashSet<string> { "twitcher" };
			foreach (var item in this.userFeed.items)
			{
				TwitchBase twitch;
				// Feed items whose id has no config entry are skipped.
				if (this.twitcherConfig.twitches.TryGetValue(item.id, out twitch))
				{
					// Called before the entry is appended, with one set seeded with "twitcher"
					// that is shared across the whole loop.
					this.AddSystemTwitch(systemCharacters, twitch, item, list);
					list.Add(CreateTwitchViewData(twitch, item.dateTime));
				}
			}
			list.Reverse();
			return list;
		}

		private void OnCharacterClicked(string character)
		{
			// The profile mediator reads this selection in its RefreshView.
			this.uiState.twitcher.selectedCharacter = character;
            this.uiState.twitcher.backTransition = HOME_TRANSITION;
			this.managedViewEvent.Dispatch("!ShowProfile");
		}

        protected override void OnContacts()
        {
            this.uiState.twitcher.backTransition = HOME_TRANSITION;
            base.OnContacts();
        }
	}
}
