/*
 * Runs session checks from Unity's per-frame Update: the first check is synchronous, and later
 * ones run asynchronously each time an interval of frame time has built up. A false result aborts
 * the session at once, a network failure stops it as having no connection, and other errors count
 * as failures until the limit aborts it. Both stopping paths pause the behaviour and deactivate
 * its game object.
 */
using System;
using UnityEngine;
using Alsanor.Promises;
using Alsanor.Services.Core.Exceptions;
using Promise = Alsanor.Promises.Promise;

namespace Alsanor.Services.Session
{
    public class SbsSessionBehaviour : MonoBehaviour
    {
        public const int DEFAULT_MILLISECONDS_TO_CHECK = 2000;
        public const int DEFAULT_ALLOWED_FAILURES = 3;

        /// <summary>
        /// Only _paused is initialised to true, so Update does nothing until Setup.
        /// </summary>
        protected bool _firstCheck, _paused = true;
        protected int _millisecondsToCheck, _allowedFailures, _milliseconds, _failures;
        protected ISbsSessionService _service;

        /// <summary>
        /// Zero for either argument selects the default, 2000 ms and 3 failures.
        /// </summary>
        public void Setup( ISbsSessionService service, int millisecondsToCheck = 0, int allowedFailures = 0 )
        {
            _firstCheck = true;
            _paused = false;
            _service = service;
            _milliseconds = _failures = 0;
            _millisecondsToCheck = millisecondsToCheck != 0 ? millisecondsToCheck : DEFAULT_MILLISECONDS_TO_CHECK;
            _allowedFailures = allowedFailures != 0 ? allowedFailures : DEFAULT_ALLOWED_FAILURES;
        }

        /// <summary>
        /// Resets the timer and the failure count both when the app pauses and when it resumes.
        /// </summary>
        public void OnApplicationPause( bool paused )
        {
            _milliseconds = _failures = 0;
        }

        public void Update()
        {
            if ( _paused )
                return;

            if ( _failures >= _allowedFailures )
            {
                AbortSession();
                return;
            }

            // _firstCheck stays true until a check succeeds, so after a non-network error the
            // synchronous first check is retried on the next frame.
            if ( _firstCheck )
            {
                FirstSessionCheck();
                return;
            }

            // Example: at 60 frames per second deltaTime is about 0.0167, which truncates to 16
            // ms, so the 2000 ms interval is reached after 125 frames.
            _milliseconds += GetTimeElapsed();

            if ( _milliseconds >= _millisecondsToCheck )
            {
                SubsequentSessionCheck();
            }
        }

        protected virtual void FirstSessionCheck()
        {
            try
            {
                bool success = _service.CheckSession( true );
                ProcessCheckResult( success );
                Debug.Log( "SESSION: FirstSessionCheck - success : " + success );
            }
            catch ( SbsNetworkingRequestFailedException )
            {
                Debug.Log( "SESSION: FirstSessionCheck - ERROR NO CONNECTION" );
                StopNoConnectionSession();
            }
            catch ( Exception e )
            {
                Debug.Log( "SESSION: FirstSessionCheck - ERROR" );
                ProcessCheckFailure( e );
            }
        }

        protected virtual void SubsequentSessionCheck()
        {
            _service.CheckSessionAsync( false )
                    .QueueOnMainThread( ProcessCheckResult, ProcessCheckFailure );
            // The timer restarts when the request is started, not when its result arrives.
            _milliseconds = 0;
        }

        protected virtual void ProcessCheckResult( bool success )
        {
            if ( success )
            {
                _failures = 0;
                _firstCheck = false;
            }
            else
            {
                AbortSession();
            }
        }

        /// <summary>
        /// Example with the default limit: three non-network errors raise _failures to 3, and the
        /// next Update aborts.
        /// </summary>
        protected virtual void ProcessCheckFailure( Exception error )
        {
            if ( error is SbsNetworkingRequestFailedException )
            {
                StopNoConnectionSession();
                return;
            }

            _failures++;
        }

        protected virtual void StopNoConnectionSession()
        {
            _paused = true;
            _service.StopNoConnectionSession();
            this.gameObject.SetActive( false );
        }

        protected virtual void AbortSession()
        {
            _paused = true;
            _service.AbortSession();
            this.gameObject.SetActive( false );
        }

        protected virtual int GetTimeElapsed()
        {
            return (int) ( Time.deltaTime * 1000 );
        }
    }
}
