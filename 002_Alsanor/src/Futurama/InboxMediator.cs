/*
 * Builds the inbox list for an IInboxView from three sources: pending Facebook requests, friends
 * whose accepted invites have not been rewarded, and incomplete command-bucket commands. Items are
 * grouped under a prefixed type key into blocks of at most five. On registration, RefreshView is
 * subscribed to request, login, logout and command updates, and those subscriptions are removed
 * again on removal. If nothing is pending and the player is logged in, a single "send lives" block
 * is offered instead. Selecting an item sends it by type prefix to a handler that grants lives or
 * currency, answers with Facebook requests, or dispatches command processing, and then the list is
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using Alsanor.ThreadSafe;
using Alsanor.Strange.Mediators;
using Facebook;
using Facebook.Android;
using Alsanor.Foundation.Json;
using Alsanor.Foundation;
using FacebookCallback = System.Action<Facebook.IFacebookResult>;


namespace Alsanor.Futurama
{
    public class InboxMediator : Mediator<IInboxView>
    {
        /// <summary>
        /// Group keys are formed from these prefixes. OnItemSelected treats any type not starting
        /// with "fb" as a command-bucket item.
        /// </summary>
        const string COMMAND_BUCKET_TYPE_PREFIX = "sbs_";
        const string FACEBOOK_TYPE_PREFIX = "fb_";


		/// <summary>
		/// facebook and facebookService have the same type and are both used below for requests,
		/// users, state and persistence.
		/// </summary>
		[Inject]
        public IFacebookService facebook{ get; set; }

        [Inject]
        public IImageCachingService imageCache { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ILives lives { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]        
        public IAudioService audioService { get; set; }

		[Inject]
		public ICommandBucketService commandBucketService { get; set; }

		[Inject]
		public ProcessSbsCommandSignal processSbsCommand { get; set; }

        [Inject]
        public IFacebookService facebookService { get; set; }


        /// <summary>
        /// Subscribing before the first RefreshView means any later update rebuilds the whole list
        /// from scratch.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            view.onItemSelected += OnItemSelected;

            facebookService.requestService.onRequestsUpdate += RefreshView;
            facebookService.onLogin += RefreshView;
            facebookService.onLogout += RefreshView;

			commandBucketService.onCommandsUpdate += RefreshView;

			RefreshView ();
        }


        /// <summary>
        /// Removes exactly the handlers added in OnRegister, so a removed mediator stops writing to
        /// its view.
        /// </summary>
        public override void OnRemove(){
            view.onItemSelected -= OnItemSelected;
            facebookService.requestService.onRequestsUpdate -= RefreshView;
            facebookService.onLogin -= RefreshView;
            facebookService.onLogout -= RefreshView;
			commandBucketService.onCommandsUpdate -= RefreshView;
            
            base.OnRemove ();
        }


        void RefreshView()
        {
            view.titleText = localizationService.GetText ("ui_inbox_title");
            
            UpdateItemList ();            
        }


        void UpdateItemList()
        {
            // Each key is a prefixed type. Its value holds one or more blocks of that type, each
            // filled to at most five requests by AddRequestToDict.
            Dictionary<string, List<GroupedRequestsViewData>> messageDict = new Dictionary<string, List<GroupedRequestsViewData>>();
            var facebookRequests = facebook.requestService.availableRequests;

            int requestCount = facebookRequests.Count;

            //Collect events
            for(int i = 0; i < requestCount; i++)
            {
                var newRequest = facebookRequests[i];
                
                // A request of type "ask_for_lives" is grouped under "fb_ask_for_lives", and its
                // picture id is "fb" followed by the sender id.
                AddRequestToDict(messageDict, FACEBOOK_TYPE_PREFIX + newRequest.type, new GroupedRequestsViewData.Request 
                    {
                        id = newRequest.id,
                        name = newRequest.senderName,
                        userPictureId = "fb" + newRequest.senderId
                    }
                );
            }

            List<FacebookUser> nonAwardedUsers = facebookService.GetNonAwardedUsers();

            foreach (var user in nonAwardedUsers)
            {
                // The friend's facebookId becomes the item id. HandleInviteAcceptReward later
                // passes these ids to SaveAwardedFriends and SendRequest.
                AddRequestToDict(messageDict, FACEBOOK_TYPE_PREFIX + "invite_accept", new GroupedRequestsViewData.Request
                {
                    id = user.facebookId,
                    name = user.name,
                    userPictureId = user.imageId
                }
                    );
            }

			var commands = commandBucketService.GetIncompleteCommands ();
			for(int i = 0; i < commands.Count; i++)
			{
				var newCommand = commands[i];

				// Only the id is set, so name stays null, and SetUpLocalizedLabels then formats
				// with a count instead of a sender name.
				AddRequestToDict(messageDict, COMMAND_BUCKET_TYPE_PREFIX + newCommand.name.ToLower(), new GroupedRequestsViewData.Request 
					{
						id = newCommand.id
					}
				);
			}

            List<GroupedRequestsViewData> messageList = new List<GroupedRequestsViewData>();
            //Move each event to an item list and set it up
            foreach(string key in messageDict.Keys)
            {
                foreach(GroupedRequestsViewData gr in messageDict[key])
                {
                    SetUpLocalizedLabels(gr);
                    messageList.Add(gr);
                }
            }

            // Initiatives are considered only when no other message exists.
            if (messageList.Count > 0)
            {
                view.HideEmptyMessage();
            } 
            else if (facebook.state == FacebookState.LoggedIn) 
            {
                //Add initiatives
                List<FacebookUser> users = facebook.usersPlayingGame;
                
                var initiatives = new List<IFacebookUser>();

                //Get available display users
                foreach (var user in users)
                {
                    // Skips the player and any friend who was sent lives within the block
                    // duration.
                    if(user.facebookId != facebook.myself.facebookId && 
                       GetSendLivesAvailable(user, Time.EpochTime()))
                    {
                        initiatives.Add(user);
                    }
                }

                if (initiatives.Count > 0)
                {
                    //Add up to 5 users to the special initiative data block
                    GroupedRequestsViewData initiative = new GroupedRequestsViewData();
                    initiative.type = FACEBOOK_TYPE_PREFIX + "initiative_send_lives";
                    // Takes the first five eligible friends in the order of usersPlayingGame.
                    // Further friends get no extra block.
                    for (int i = 0; i < 5 && i < initiatives.Count; i++)
                    {
                        var usr = initiatives[i];
                        initiative.requests.Add(new GroupedRequestsViewData.Request 
                        { 
                            id = usr.facebookId, 
                            name = usr.name,
                            userPictureId = "fb" + usr.facebookId,
                            hardMode = usr.levelProgress.hardMode
                        });
                    }
                    // Unlike SetUpLocalizedLabels, the initiative keys have no
                    // single/double/multiple part.
                    initiative.buttonLabel = localizationService.GetText("ui_message_button_" + initiative.type);
                    initiative.description = localizationService.GetText("ui_message_label_" + initiative.type);

                    messageList = new List<GroupedRequestsViewData>(){ initiative };
                    view.HideEmptyMessage();
                }
                else
                {
                    var msg = localizationService.GetText("ui_inbox_empty");
                    view.ShowEmptyMessage(msg, false);
                }
            } 
            else 
            {
                var msg = localizationService.GetText("ui_inbox_login_message");
                view.ShowEmptyMessage(msg, true);
            }

            // Called in every branch, with an empty list when only the empty message is shown.
            view.RefreshMessages(messageList);
        }


        /// <summary>
        /// Appends to the newest block of a key and opens a new block once it holds five. For
        /// example, twelve requests of one type end up as blocks of 5, 5 and 2.
        /// </summary>
        void AddRequestToDict(Dictionary<string,List<GroupedRequestsViewData>> messageDict, string groupingId, GroupedRequestsViewData.Request request)
        {
            GroupedRequestsViewData gr = null;
            if(!messageDict.ContainsKey(groupingId)){
                messageDict[groupingId] = new List<GroupedRequestsViewData>();
                gr = new GroupedRequestsViewData { type = groupingId };
                messageDict[groupingId].Add(gr);
            }
            else
            {
                List<GroupedRequestsViewData> messages = messageDict[groupingId];
                gr = messages[messages.Count - 1];
                if(gr.requests.Count >= 5)
                {
                    //If the message is already full (5 requests per message are possible), create a new message with the same type
                    gr = new GroupedRequestsViewData { type = groupingId };
                    messages.Add(gr);
                }
            }
            gr.requests.Add(request);
        }


        void SetUpLocalizedLabels(GroupedRequestsViewData groupedRequest)
        {
            // Index 0 is always present because AddRequestToDict creates a block only together
            // with its first request.
            string firstUserName = groupedRequest.requests[0].name;
            int requestCount = groupedRequest.requests.Count;
            // One request gives "single_", two give "double_", three or more give "multiple_".
            string keyBit = (requestCount == 1) ? "single_" : (requestCount == 2) ? "double_" : "multiple_";

            if (groupedRequest.type.StartsWith(COMMAND_BUCKET_TYPE_PREFIX))
            {
                // Command blocks always use the single key, whatever their count.
                keyBit = "single_";
            }

            // For example, three "fb_send_lives" requests give the key
            // "ui_message_label_multiple_fb_send_lives".
            var key = "ui_message_label_"+ keyBit + groupedRequest.type;

            
            // With a sender name, the text gets that name and the number of other senders. For
            // three requests that is the name and 2. Without a name, it gets the total count.
            if (firstUserName != null)
            {
                groupedRequest.description = localizationService.GetText (key, firstUserName, requestCount - 1);
            } 
            else 
            {
                groupedRequest.description = localizationService.GetText (key, requestCount);
            }

            groupedRequest.buttonLabel = localizationService.GetText("ui_message_button_" + groupedRequest.type);
        }


        /// <summary>
        /// Initiative and invite-accept types are matched exactly. Every other "fb" type goes to
        /// the general request handler.
        /// </summary>
        void OnItemSelected(List<string> idList, string type)
        {
			if(type.StartsWith("fb"))
			{
				if (type == "fb_initiative_send_lives") 
				{
					SendRequest ("send_lives", idList);
				}
				else if (type == "fb_invite_accept") 
				{
					HandleInviteAcceptReward (idList);
				}
				else
				{
					HandleFacebookRequestSelected (idList, type);
				}
			}
			else
			{
				HandleSbsCommandSelected (idList);
			}
        
            // Handlers change requests, rewards or commands, so the list is rebuilt right away.
            UpdateItemList();
        }


		/// <summary>
		/// Walks idList backwards so RemoveAt does not shift entries not yet visited. Ids with no
		/// stored request are removed from the caller's list, so idList.Count afterwards counts
		/// only found requests.
		/// </summary>
		void HandleFacebookRequestSelected(List<string> idList, string type){
			List<string> senderIds = new List<string>();

			//Collect and remove all selected requests
			for (int i = idList.Count - 1; i >= 0; i--) 
			{
				string requestId = idList [i];
				FBRequest request = facebook.requestService.GetFacebookRequest (requestId);

				if (request == null) {
					Log.Warning ("FACEBOOK : COULD NOT GET REQUEST WITH ID = " + requestId );
					idList.RemoveAt (i);
					continue;
				}

				senderIds.Add (request.senderId);
				// Every found request is tracked and deleted before its type is handled.
				trackingService.TrackFacebookRequestsResponse (request.type.ToLower (), request.senderId, request.id);
				facebook.requestService.DeleteRequest (requestId);
			}

			int senderCount = senderIds.Count;
			switch(type)
			{
            	// Each asker is answered with lives.
            	case FACEBOOK_TYPE_PREFIX +"ask_for_lives":
                SendRequest("send_lives", senderIds);
				break;

            	case FACEBOOK_TYPE_PREFIX +"send_lives":
                // Grants one life per found request. Senders still inside the send-lives block
                // duration are dropped before sending lives back.
                AddLives(idList.Count);
                //Remove the senders from our receiver list if they are already in the request block so we don't pester them
	                for(int i = senderCount - 1; i >= 0; i--) 
	                {
	                    FacebookUser user = facebook.users[senderIds[i]];
	                    // A sender is still blocked while the last send time plus the block
	                    // duration is later than now.
	                    if (user.GetRequestTimer ("send_lives") + settings.requestBlockDurationLives > Time.EpochTime ()) {
	                        senderIds.RemoveAt (i);
	                    }
	                }
                SendRequest("send_lives", senderIds);
				break;
            default:
                Log.WarningFormat("FACEBOOK: UNKNOWN REQUEST TYPE {0} SELECTED!", type);
				break;
			}

			//Save flushed request data
			facebook.requestService.Flush ();
			facebook.SavePersistentData ();
		}


        /// <summary>
        /// The reward scales with the number of selected friends. For example, a reward of 10 and
        /// three friends add 30 currency.
        /// </summary>
        void HandleInviteAcceptReward(List<string> idList)
        {
            //Reward the user for each invite for which he applied this time
            user.currency += settings.facebookInvite.currencyReward * idList.Count;
            saveUser.Dispatch(true);

            //Save friend ids that will not receive rewards again
            facebookService.SaveAwardedFriends(idList);

            //mark all rewards as SEEN
            facebook.requestService.FlushInviteRewards();

            // Selected friends are also sent lives, before requests are flushed and data is saved.
            SendRequest("send_lives", idList);
            facebook.requestService.Flush ();
            facebook.SavePersistentData ();
        }

		void HandleSbsCommandSelected(List<string> idList)
		{
			foreach(string id in idList)
			{
				// Dispatches one processing signal per selected command id.
				processSbsCommand.Dispatch(id);
			}
		}


        /// <summary>
        /// Does nothing when lives are already at or above the maximum. Otherwise it adds up to the
        /// cap. For example, with 3 lives, a maximum of 5 and a count of 4, the player ends at 5.
        /// </summary>
        void AddLives(int count)
        {
            if (user.lives < lives.maxLives)
            {
                user.lives = Math.Min (user.lives + count, lives.maxLives);
                saveUser.Dispatch(true);
            }
        }


        /// <summary>
        /// A strict comparison: a friend whose last send time plus the block duration equals now is
        /// still unavailable.
        /// </summary>
        bool GetSendLivesAvailable(IFacebookUser user, int timeNow)
        {
            return user.GetRequestTimer("send_lives") + settings.requestBlockDurationLives < timeNow;
        }


		/// <summary>
		/// The "type" entry is always set to requestType, overwriting any value the caller placed
		/// in data.
		/// </summary>
		private void SendRequest(string requestType, List<string> senderIds, Dictionary<string, object> data=null)
		{
			if (data == null) {
				data = new Dictionary<string, object> ();
			}
				
			data ["type"] = requestType;

			// Title and message are looked up by request type, and the message text is given the
			// argument 1.
			facebook.mfsService.SendRequests(requestType, senderIds, localizationService.GetText ("fb_request_title_"+ requestType), localizationService.GetText ("fb_request_message_"+ requestType, 1), data);
		}


    }
}
