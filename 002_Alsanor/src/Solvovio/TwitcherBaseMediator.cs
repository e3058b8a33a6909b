/*
 * Shared logic for the mediators of the twitcher feed screens. It turns feed posts into
 * TwitchViewData with localized names, a relative age, and likes text that grows as time passes
 * since the post. Between OnRegister and OnRemove, every slow-update signal calls RefreshView, so
 * the ages and likes keep changing while the screen is open. Back, home, contacts and close are
 * dispatched as managedViewEvent transitions. Close is only dispatched once the loading screen has
 * started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Storage;
using Alsanor.Wallet;

namespace Alsanor.Solvovio
{
    public class TwitcherBaseMediator<T> : ManagedMediator<T> where T : IWireableView
    {
        /// <summary>
        /// These strings are dispatched on managedViewEvent. "!Close" is also matched against the
        /// back transition stored in uiState.
        /// </summary>
        protected const string CONTACT_TRANSITION = "!ShowContacts";
        protected const string CLOSE_TWITCHER_TRANISITION = "!Close";
        protected const string HOME_TRANSITION = "!Home";

        [Inject]
        public ITwitcherConfig twitcherConfig { get; set; }

        [Inject]
        public ITwitcherUserFeed userFeed { get; set; }

        [Inject]
        public ITwitcherFeedDataService twitcherDataService { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public INativeShareService shareService { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // The listener is removed again in OnRemove, so refreshes only happen while the
            // mediator is registered.
            slowUpdate.AddListener(OnUpdate);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            slowUpdate.RemoveListener(OnUpdate);
        }

        private void OnUpdate(float deltaTime)
        {
            RefreshView();
        }

        protected override void OnBackButtonPressed()
        {
            IfAcceptingInput(() => 
            {
                // A null or empty back transition makes the back button do nothing. The close
                // value goes through OnClose and the loading screen, and any other value is
                // dispatched as it is.
                if(!string.IsNullOrEmpty(uiState.twitcher.backTransition))
                {
                    if(uiState.twitcher.backTransition == CLOSE_TWITCHER_TRANISITION)
                    {
                        OnClose();
                    }
                    else
                    {
                        managedViewEvent.Dispatch(uiState.twitcher.backTransition);
                    }
                }
            });
        }

        protected TwitchViewData CreateTwitchViewData(TwitchBase twitch, DateTime time)
        {
            TwitchViewData viewData = new TwitchViewData ();
            viewData.author = twitch.author;
            // Keys are built from the post: author "x" gives "twitcher_x_realname" and
            // "twitcher_x_twitchername", and id 5 gives "twitch_5".
            viewData.realName = localizationService.GetText(string.Format("twitcher_{0}_realname", twitch.author));
            viewData.twitcherName = localizationService.GetText(string.Format("twitcher_{0}_twitchername", twitch.author));
            viewData.text = localizationService.GetText(string.Format("twitch_{0}", twitch.id));
            viewData.time = FormatTime(time);
            // The likes text depends on the current time, so it can change on every refresh.
            viewData.likes = FormatLikes(twitch, time);
            // Posts by the author "twitcher" use the system style; all others use the standard style.
            viewData.style = twitch.author == "twitcher" ? TwitchViewStyle.System : TwitchViewStyle.Standard;
            return viewData;
        }

        protected string FormatTime(DateTime time)
        {
            TimeSpan ts = Alsanor.ThreadSafe.Time.Now() - time;

            string timeText = string.Empty;
            // Ages are cut down to whole units: 30 seconds shows as now, 90 minutes as 1 hour, and
            // 50 hours as 2 days. A time in the future gives a negative span and also shows as
            // now.
            if (ts.TotalMinutes < 1)
            {
                timeText = localizationService.GetText("twitcher_date_now");
            }
            else if (ts.TotalHours < 1f)
            {
                timeText = localizationService.GetText("twitcher_date_minutes", (int)(ts.TotalMinutes));
            }
            else if (ts.TotalDays < 1f)
            {
                timeText = localizationService.GetText("twitcher_date_hours", (int)(ts.TotalHours));
            }
            else
            {
                timeText = localizationService.GetText("twitcher_date_days", (int)(ts.TotalDays));
            }
            return timeText;
        }

        protected string FormatLikes(TwitchBase twitch, DateTime twitchTime)
        {
            // The cast applies before the division, so whole seconds are divided as integers, and
            // likeDelaySeconds must not be zero. For example, 250 seconds with a delay of 60 gives
            // 4 likes. With 3 character likes that is 3 names plus min(1, anonymousLikeCount)
            // others. With 2 elapsed likes and 3 characters, the anonymous count is -1, which is
            // treated as none.
            int characterLikeCount = (int)(DateTime.Now - twitchTime).TotalSeconds / settings.twitcher.likeDelaySeconds;
            int characterCount = Math.Min (characterLikeCount, twitch.characterLikes.Length);
            int anonymousLikeCount = Math.Min (characterLikeCount - twitch.characterLikes.Length, twitch.anonymousLikeCount);

            string formattedLikes = string.Empty;
            // With anonymous likes, every shown name goes into one comma-separated list. Without
            // them, one name uses its own key, and several names are split into the first ones and
            // the last one, so the text can join them separately.
            if (characterCount > 0)
            {
                if (anonymousLikeCount > 0)
                {
                    string characterNames = ConcatenateNames (twitch.characterLikes, characterCount);
                    if (anonymousLikeCount == 1)
                    {
                        formattedLikes = localizationService.GetText ("twitcher_likes_multipe_names_and_one_other", characterNames);
                    } 
                    else 
                    {
                        formattedLikes = localizationService.GetText ("twitcher_likes_multiple_names_and_multiple_others", characterNames, anonymousLikeCount);
                    }
                } 
                else if (characterCount == 1) 
                {
                    formattedLikes = localizationService.GetText ("twitcher_likes_single_name", GetRealname (twitch.characterLikes [0]));
                } 
                else 
                {
                    string comaSeparatedNames = ConcatenateNames (twitch.characterLikes, characterCount - 1);
                    string lastName = GetRealname (twitch.characterLikes [characterCount - 1]);
                    formattedLikes = localizationService.GetText ("twitcher_likes_multiple_names", comaSeparatedNames, lastName);
                }
            } 
            else 
            {
                // With no character likes, the wording is picked by the anonymous count: more than
                // one, exactly one, or none.
                if (anonymousLikeCount > 1) 
                {
                    formattedLikes = localizationService.GetText ("twitcher_likes_multiple_others", anonymousLikeCount);
                } 
                else if (anonymousLikeCount == 1) 
                {
                    formattedLikes = localizationService.GetText ("twitcher_likes_one_other");
                } 
                else 
                {
                    formattedLikes = localizationService.GetText ("twitcher_likes_none");
                }
            }

            return formattedLikes;
        }

        protected string ConcatenateNames(string[] characterLikes, int count)
        {
            string characterNames = string.Empty;
            // Joins the first count real names with ", ". A count of zero returns an empty string.
            for (int i = 0; i < count; ++i)
            {
                if (i > 0)
                {
                    characterNames += ", ";
                }
                characterNames += GetRealname (characterLikes [i]);
            }
            return characterNames;
        }

        protected string GetRealname(string character)
        {
            string key = string.Format ("twitcher_{0}_realname", character);
            return localizationService.GetText (key);
        }

        protected void AddSystemTwitch(HashSet<string> knownAuthors, TwitchBase twitch, TwitcherUserFeed.Item feedItem, List<TwitchViewData> twitchViewData)
        {
            // The caller owns knownAuthors and keeps it across posts. The first post seen from an
            // author marks them as known. Unless that post is initial, it also adds a system
            // "start following" entry dated at the feed item, so later posts by that author add
            // nothing.
            if (!knownAuthors.Contains (twitch.author)) 
            {
                knownAuthors.Add (twitch.author);
                if (twitch.isInitial) 
                {
                    return;
                }
                string key = string.Format("twitcher_{0}_twitchername", twitch.author);
                string twitcherName = localizationService.GetText (key);
                twitchViewData.Add (new TwitchViewData{author="twitcher", text=localizationService.GetText("twitcher_start_following", twitcherName), time=FormatTime(feedItem.dateTime), style=TwitchViewStyle.System});
            }
        }

        protected void OnShare(Rect rect)
        {
            // The share is tracked before the screenshot share is started.
            trackingService.TrackEvent("Twitcher", new Dictionary<string, object> {{"st1", "Share"}});
            shareService.ShareScreenshotWithRandomText ("twitcher_share_text", rect);
        }

        protected virtual void OnHome()
        {
            managedViewEvent.Dispatch(HOME_TRANSITION);
        }

        protected virtual void OnContacts()
        {
            managedViewEvent.Dispatch(CONTACT_TRANSITION);
        }
            
        protected virtual void OnClose()
        {
            // The signal is copied into a local before the loading callback runs later. The
            // callback then dispatches on the instance held at call time instead of reading the
            // property again.
            ManagedViewEventSignal managedViewEvent_ = managedViewEvent;
            loadingScreenService.StartLoading(delegate 
            {
                managedViewEvent_.Dispatch (CLOSE_TWITCHER_TRANISITION);
            });
        }
    }
}
