/*
 * Sends and receives Facebook app requests. Outgoing requests are gathered per type by
 * EnqueueAppRequest, which drops recipients still under a block timer. Flush then sends them in
 * calls of at most MAX_REQUESTS_PER_CALL recipients, and each send queues its type so the
 * completion callback can track it. While logged in, Update polls the Graph API for incoming
 * requests at intervals of PULL_REQUEST_INTERVALL. New ids of a known type go into
 * availableRequests, and listeners hear of it through onRequestsUpdate. Logout clears the request
 * state and stops polling.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Alsanor.ThreadSafe;
using Alsanor.Foundation.Json;
using Facebook.Unity;

namespace Alsanor.Futurama
{
  public class FacebookRequestSubService : FacebookSubService
  {
    private const float PULL_REQUEST_INTERVALL = 31f;
    private const int MAX_REQUESTS_PER_CALL = 50;

    private class FBRequestData
    {
      public string title { get; set; }
      public string message { get; set; }
      public List<string> to { get; private set; }
      public IDictionary<string, object> data { get; set; }

      public FBRequestData() {
        to = new List<string>();
      }
    }

    private TrackingService _trackingService;
    /// <summary>
    /// FIFO of request types, one entry per SendAppRequest call; TrackRequest dequeues one per
    /// tracked result, pairing results with sends by order.
    /// </summary>
    private readonly Queue<string> _sendRequestsType = new Queue<string> ();
    private event Action _RequestCompleted = () => {};
    private event Action _RequestsUpdate = () => {};
    private bool _active = false;
    /// <summary>
    /// Starts at 0, so the first Update after login with a positive currentTime pulls at once.
    /// </summary>
    private float _nextPullRequests = 0;

    /// <summary>
    /// Keys are request ids already handled; polled known requests store null, deep-link ids store
    /// a placeholder FBRequest until their data arrives.
    /// </summary>
    private readonly Dictionary<string,FBRequest> _allRequests = new Dictionary<string, FBRequest> ();
    private readonly IList<FBRequest> _availableRequests = new List<FBRequest> ();
    /// <summary>
    /// One pending batch per request type; the first enqueue of a type fixes its title, message and
    /// data, and later ones only add recipients.
    /// </summary>
    private readonly IDictionary<string, FBRequestData> _requestCache = new Dictionary<string, FBRequestData> ();
    /// <summary>
    /// Filled from GetNonAwardedUsers on each basic-data update and counted in
    /// availableRequestCount.
    /// </summary>
    private List<FacebookUser> _inviteRewards;

    public event Action onRequestCompleted {
      add { _RequestCompleted += value; }
      remove { _RequestCompleted -= value; }
    }

    public event Action onRequestsUpdate {
      add { _RequestsUpdate += value; }
      remove { _RequestsUpdate -= value; }
    }

    public IList<FBRequest> availableRequests {
      get { return _availableRequests; }
    }

    public int availableRequestCount {
      // Sums both sources, e.g. 3 available requests plus 2 invite rewards gives 5.
      get { return availableRequests.Count + _inviteRewards.Count; }
    }

    public int blockDurationLives {
      get;
      set;
    }

    public int blockDurationSocial {
      get;
      set;
    }

    public FacebookRequestSubService (FacebookService facebookService, TrackingService trackingService) : base(facebookService) {
      _trackingService = trackingService;
      _facebookService.onLogin += () => _active = true;
      _facebookService.onLogout += OnLogout;
      _facebookService.basicDataService.onBasicDataUpdate += () => {
        _inviteRewards = _facebookService.GetNonAwardedUsers();
      };
      _inviteRewards = new List<FacebookUser>();
    }

    public override void Update (float currentTime) {
      if(_active && currentTime > _nextPullRequests) {
        PullRequests();
        _nextPullRequests = currentTime + PULL_REQUEST_INTERVALL;
      }
    }

    public void EnqueueAppRequest(string type, string to, string title, string message,
                                  IDictionary<string,object> data = null)
    {
      EnqueueAppRequest(type,new[]{to},title,message,data);
    }

    public void EnqueueAppRequest(string type, string[] to, string title, string message,
                                  IDictionary<string, object> data = null)
    {
      // Works on a copy so that removing blocked recipients leaves the caller's array untouched;
      // the loop runs backwards so RemoveAt does not shift indices not yet visited.
      var toList = new List<string> (to);
      for(var i = toList.Count - 1; i >= 0; i--) {
        FacebookUser usr = null;
        if(_facebookService.users.TryGetValue(toList[i], out usr)) {
          // Only "invite" uses the social block duration; every other type uses the lives
          // duration.
          var blockDuration = type == "invite" ?
                                   blockDurationSocial : blockDurationLives;
          // Blocked while the last request time plus the duration lies in the future, e.g. timer
          // 1000, duration 3600, now 2000 gives 4600 > 2000, so the recipient is dropped. Ids not
          // in users skip this check and are always kept.
          if(usr.GetRequestTimer(type) + blockDuration > Alsanor.ThreadSafe.Time.EpochTime()) {
            Log.WarningFormat("FACEBOOK : SENDING REQUESTS TO FB USER {0} IS STILL BLOCKED. Type {1}",usr.facebookId,type);
            toList.RemoveAt(i);
          } else {
            usr.SetRequestTimer(type);
          }
        }
      }

      FBRequestData cache;
      // A later call with the same type but another title or message still uses the first call's
      // text.
      if(!_requestCache.TryGetValue(type, out cache)) {
        _requestCache[type] = cache = new FBRequestData();
        cache.title = title;
        cache.message = message;
        cache.data = data;
      }
      // Duplicate recipients are not removed.
      cache.to.AddRange(toList);
    }

    public void Flush() {
      foreach(var entry in _requestCache) {
        var fbdata = entry.Value;
        var fbdata_to = fbdata.to.ToArray();
        for(var i = 0; i < fbdata_to.Length; i += MAX_REQUESTS_PER_CALL) {
          // Splits recipients into chunks, e.g. 120 recipients give calls of 50, 50 and then 20
          // (at i = 100, 150 >= 120 so 120 - 100).
          var numRequestsInCall = i + MAX_REQUESTS_PER_CALL >= fbdata_to.Length ? fbdata_to.Length - i : MAX_REQUESTS_PER_CALL;
          var singleCallTo = new string[numRequestsInCall];
          Array.Copy(fbdata_to,i,singleCallTo,0,numRequestsInCall);
          SendAppRequest(fbdata.title,fbdata.message,fbdata.data,singleCallTo);
        }

      }
      // Cleared only after all batches are sent; a type whose list ended up empty sends nothing.
      _requestCache.Clear();
    }

    public void FlushInviteRewards() {
      _inviteRewards.Clear();
      _RequestsUpdate();
    }

    private void SendAppRequest(string title, string message, IDictionary<string,object> data = null,
                                string[] to = null) {
      // Tracking type comes from the data's "type" key, else "unknown", and is queued before the
      // call so it is there when the callback runs.
      string type = "unknown";
      if(data != null && data.ContainsKey("type"))
        type = data["type"].ToString();

      _sendRequestsType.Enqueue(type);
      // The data dictionary travels as a JSON string in the request's data argument, empty when
      // there is none.
      var appLinkJson = data == null ? string.Empty : Json.Serialize(data);
      FB.AppRequest(message, to, null, null, null, appLinkJson, title, OnAppRequestCompleted);
    }

    /// <summary>Get available request by ID.</summary>
    /// <returns>Request instance if found, null otherwise.</returns>
    public FBRequest GetFacebookRequest(string id) {
      for(int i=0;i<_availableRequests.Count; i++) {
        var req = _availableRequests[i];
        if(req.id == id)
          return req;
      }

      return null;
    }

    /// <summary>Delete request.</summary>
    /// <param name="id">Request ID.</param>
    public void DeleteRequest(string id) {
      // Removes locally and notifies listeners before the Graph DELETE; the id stays in
      // _allRequests, so later polls do not add it back.
      for(int i=0;i<_availableRequests.Count; i++) {
        var req = _availableRequests[i];
        if(req.id == id) {
          _availableRequests.RemoveAt(i);
          _RequestsUpdate();
          FB.API("/" + id, HttpMethod.DELETE, OnRequestDeleted);
          break;
        }
      }
    }

    /// <summary>
    /// Listeners are notified whether or not tracking runs.
    /// </summary>
    private void OnAppRequestCompleted(IAppRequestResult result) {
      if(_trackingService != null)
        TrackRequest(result);

      _RequestCompleted();
    }

    private void TrackRequest(IResult result) {
      if(result != null && result.Error == null && result.RawResult != null) {
        var rawResult = JSON.Deserialize(result.RawResult);
        // Tracks only results that carry both "request" and "to" and have a queued send type to
        // pair with.
        if(rawResult != null && rawResult.HasKey("request") && rawResult.HasKey("to") && _sendRequestsType.Count > 0) {
          var to = new List<string>();
          var toValues = rawResult.GetCollection("to");
          // "to" may come as an array or as a single string.
          if(toValues != null){
            for(var i=0; i < toValues.Count; i++){
              var jsonValue = toValues[i];
              to.Add(jsonValue.AsString());
            }
          }
          else{
            to.Add(rawResult.GetString("to"));
          }

          var type = _sendRequestsType.Dequeue().ToLower();

          _trackingService.TrackFacebookRequestsSend(type, string.Join(",", to.ToArray()), rawResult.GetString("request"), to.Count);
        }
      }

      // Errors are logged even when tracking was skipped.
      if(result != null) {
        if(!string.IsNullOrEmpty(result.Error))
          Log.Warning("FB ERROR: " + result.Error);
      } else {
        Log.Warning("FB ERROR: RESULT == NULL");
      }
    }

    private void PullRequests() {
      Log.Info("FACEBOOK : PULLING REQUESTS");
      FB.API("/me/apprequests?fields=data,id,created_time,from.fields(id,first_name)", HttpMethod.GET, OnPullRequestsComplete);
    }

    private void OnPullRequestsComplete(IGraphResult result) {
      if(result.Error!=null) {
        Log.Info("Could not fetch Facebook requests " + result.Error);
      } else {
        var res = result.ResultDictionary;
        // Expects "data" to be a list of dictionaries, each with a string "id".
        var requests = (IList)res["data"];
        var update = false;
        for(int i = 0, max = requests.Count; i < max; ++i) {
          var requestDictionary = (IDictionary)requests[i];
          var id = (string)requestDictionary["id"];

          // Only ids of known type get registered in CompleteRequest, so requests of unknown type
          // are checked again on every poll.
          if(!_allRequests.ContainsKey(id)) {
            var fbRequest = new FBRequest(id);
            update |= CompleteRequest(fbRequest,(Dictionary<string,object>)requestDictionary);
          }
        }
        // Pending invite rewards force a notification on every poll.
        update |= _inviteRewards.Count > 0;
        if(update)
          _RequestsUpdate();

        // Logs the number fetched this time against the number of ids handled so far.
        Log.Info("FACEBOOK : FETCHED REQUESTS " + requests.Count + " / " + _allRequests.Count);
      }
    }

    private bool CompleteRequest(FBRequest fbRequest, IDictionary<string,object> data) {
      bool update = false;
      fbRequest.content = data;
      // Only known types are registered and exposed; the return value tells callers whether
      // listeners need notifying.
      if(IsKnownRequestType(fbRequest)) {
        _allRequests[fbRequest.id] = null;
        _availableRequests.Add(fbRequest);
        update = true;
      }
      return update;
    }

    private bool IsKnownRequestType(FBRequest request) {
      bool known = false;
      foreach(var type in FBRequestType.all) {
        // Matches by substring: a request type containing any entry of FBRequestType.all counts as
        // known.
        if(request.type.Contains(type)) {
          known = true;
          break;
        }
      }
      return known;
    }

    private void OnRequestDeleted(IGraphResult result) {
      // nothing to do
    }

    /// <summary>
    /// Reads request_ids from the query of the raw result, split on "%2C" (a URL-encoded comma).
    /// Each unseen id gets a placeholder and a Graph fetch whose result is handled by
    /// OnDeeplLinkRequestDataComplete.
    /// </summary>
    private void OnDeepLinkReceived(IGraphResult result) {
      var appRequests = ParseDeepLinkURL(result.RawResult);
      if(appRequests != null) {
        var splitter = new[] { "%2C" };
        var request_ids = appRequests["request_ids"].Split(splitter,StringSplitOptions.RemoveEmptyEntries);
        foreach(var requestId in request_ids) {
          if(!_allRequests.ContainsKey(requestId)) {
            var fbRequest = new FBRequest(requestId);
            _allRequests[requestId] = fbRequest;
            FB.API("/" + requestId, HttpMethod.GET, OnDeeplLinkRequestDataComplete);
          }
        }
      }
    }

    #region url parsing
    /// <summary>
    /// Returns null when there is no '?'. Otherwise splits on '&amp;' and '=', e.g.
    /// "x?request_ids=1%2C2&amp;a=b" gives request_ids = "1%2C2" and a = "b"; a repeated key keeps
    /// its last value.
    /// </summary>
    private Dictionary<string, string> ParseDeepLinkURL(string url) {
      var answer = url.IndexOf("?");
      if(answer >= 0) {
        var parmString = url.Substring(answer+1);
        var pStringList = parmString.Split('&');
        var parms = new Dictionary<string,string>();
        foreach(var pString in pStringList) {
          var data = pString.Split('=');
          parms[data[0]] = data[1];
        }
        return parms;
      }
      return null;
    }
    #endregion

    /// <summary>
    /// Looks up the placeholder stored by OnDeepLinkReceived; listeners are notified even if the
    /// type turns out unknown.
    /// </summary>
    private void OnDeeplLinkRequestDataComplete(IGraphResult result) {
      var data = result.ResultDictionary;
      var id = (string)data["id"];
      var fbRequest = _allRequests[id];
      CompleteRequest(fbRequest,data);
      _RequestsUpdate();
    }

    /// <summary>
    /// Invite rewards and the poll timer are left as they are; login sets _active again.
    /// </summary>
    private void OnLogout() {
      _allRequests.Clear();
      _availableRequests.Clear();
      _requestCache.Clear();
      _sendRequestsType.Clear();
      _active = false;
    }
  }
}
