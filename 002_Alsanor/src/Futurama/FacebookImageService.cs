/*
 * Downloads profile pictures for the current user and their friends from Facebook and stores them
 * in the image cache on the same GameObject. LoadAllPictures visits the user, then friends playing
 * the game, then friends not playing, and calls LoadPicture for each. LoadPicture picks a URL and
 * starts a coroutine download whose callback checks the data, caches it and raises onImageUpdate.
 * Awake must have run so both service fields are set, and downloads finish asynchronously in any
 * order.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Alsanor.Futurama
{
    public class FBRequestType
    {
        public const string ASK_FOR_LIVES = "ask_for_lives";
        public const string SEND_LIVES = "send_lives";
        public const string INIATIVE_SEND_LIVES = "initiative_send_lives";
        public const string INVITE = "invite";
        public const string INVITE_ACCEPT = "invite_accept";

        /// <summary>
        /// Holds only ASK_FOR_LIVES and SEND_LIVES out of the five constants above.
        /// </summary>
        public static string [] all = new [] { ASK_FOR_LIVES, SEND_LIVES };
    }

    /// <summary>
    /// Unity adds both required services to this GameObject, so the GetComponent calls in Awake can
    /// find them.
    /// </summary>
    [RequireComponent(typeof(FacebookService))]
    [RequireComponent(typeof(ImageCachingService))]
    public class FacebookImageService : MonoBehaviour
    {
        /// <summary>
        /// Width and height in pixels asked of the Graph picture endpoint, cast to int for the URL
        /// (128 by 128).
        /// </summary>
        private static readonly Vector2 FACEBOOK_IMAGE_SIZE = new Vector2(128, 128);

        private ImageCachingService _imageCachingService;
        private FacebookService _facebookService;

        /// <summary>
        /// Starts with an empty delegate so it can be invoked without a null check when nobody
        /// subscribes.
        /// </summary>
        public event Action onImageUpdate = delegate { };

        void Awake()
        {
            _facebookService = GetComponent<FacebookService>();
            _imageCachingService = GetComponent<ImageCachingService>();
        }

        public void LoadAllPictures()
        {
            Log.Info("FACEBOOK : LOADING USER PICTURES ...");
            if (_facebookService == null)
            {
                Log.Warning("FACEBOOK SERVICE NULL");
                return;
            }

            if (_facebookService.myself != null)
            {
                // true keeps the Graph API URL built in LoadPicture.
                LoadPicture(_facebookService.myself.facebookId, true);
            }
            else
            {
                Log.Warning("FACEBOOK: USER NOT SET WHEN LOADING PICTURE");
            }

            if (_facebookService.usersPlayingGame != null)
            {
                for (int i = 0; i < _facebookService.usersPlayingGame.Count; i++)
                {
                        if (_facebookService.usersPlayingGame[i] != null)
                        {
                            LoadPicture(_facebookService.usersPlayingGame[i].facebookId, true);
                    }
                    else
                    {
                        Log.Warning("FACEBOOK: NULL USER IN USERS PLAING GAME");
                    }
                }
            }
            else
            {
                Log.Warning("FACEBOOK: USERS PLAYING GAME NULL");
            }

            if (_facebookService.friendsNotPlaying != null)
            {
                for (int i = 0; i < _facebookService.friendsNotPlaying.Count; i++)
                {
                        if (_facebookService.friendsNotPlaying[i] != null)
                        {
                            // false makes LoadPicture use the imageUrl stored on this friend
                            // instead.
                            LoadPicture(_facebookService.friendsNotPlaying[i].facebookId, false);
                    }
                    else
                    {
                        Log.Warning("FACEBOOK: NULL USER IN USERS NOT PLAYING GAME");
                    }
                }
            }
            else
            {
                Log.Warning("FACEBOOK: USERS NOT PLAYING NULL");
            }

            Log.Info("FACEBOOK : LOADING USER PICTURES DONE");
        }

        private void LoadPicture(string facebookId, bool isPlaying)
        {
            var url = string.Format("https://graph.facebook.com/{0}/{1}/picture?width={2}&height={3}&access_token={4}",
                "v2.6",
                facebookId,
                (int) FACEBOOK_IMAGE_SIZE.x,
                (int) FACEBOOK_IMAGE_SIZE.y,
                Facebook.Unity.AccessToken.CurrentAccessToken.TokenString);

            // The indexer needs facebookId to be a key in users; a missing key throws
            // KeyNotFoundException before any download starts.
            if (!isPlaying)
                url = _facebookService.users[facebookId].imageUrl;

            StartCoroutine(LoadPictureEnumerator(url, (imageData) =>
            {
                // Responses under 300 bytes are taken as not being an image; the log keeps only
                // the URL part before '?', so the access token query is not written out.
                if (imageData.Length < 300)
                {
                    Log.Info("FACEBOOK : Received invalid image from facebook,  url=" + url.Split('?')[0] + 
                             ", size=" + imageData.Length +
                        ", content=" + System.Text.Encoding.Default.GetString(imageData));

                    return;
                }

                FacebookUser u;
                // The image is cached under the user's imageId, not the facebookId; if the user is
                // no longer in users, the data is dropped and no event fires.
                if(_facebookService.users.TryGetValue(facebookId, out u))
                    {
                        _imageCachingService.AddImage(u.imageId, imageData);
                        onImageUpdate();
                    }
                   
            }));
        }

        /// <summary>
        /// Yields the WWW until the request completes, then hands over its bytes whatever the
        /// outcome, leaving the size check in LoadPicture as the only filter.
        /// </summary>
        IEnumerator LoadPictureEnumerator(string url, Action<byte[]> callback)
        {
            WWW www = new WWW(url);
            yield return www;
            callback(www.bytes);
        }
    }
}
