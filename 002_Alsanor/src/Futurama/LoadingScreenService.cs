/*
 * Shows and hides a loading spinner around transitions. The spinner stays up for at least the
 * fade-in time, and callers can hold it open with blocking ids. StartLoading moves Idle to Active
 * and registers a UI transition. FinishLoading moves Active to ShouldFinish and schedules the
 * hide, which waits while any id is registered and resumes when ReleaseBlockingId empties the
 * list. A call made in the wrong state runs its callback at once.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

using Alsanor.UI;

namespace Alsanor.Futurama
{
	public class LoadingScreenService : MonoBehaviour, ILoadingScreenService
	{
		public IUITransitionState uiTransitionState { private get; set; }
		public LoadingScreenActivatedSignal onLoadingScreenActivated { private get; set; }

		public LoadingScreenView loadingSpinnerScreen;

		enum State
		{
			None,
			Idle,
			Active,
			ShouldFinish,
			Finishing
		};

		State _state;
		/// <summary>
		/// The Time.time at which the fade-in completes; the hide delay is never shorter than the
		/// time remaining until this point.
		/// </summary>
		float _earliestFinishingTimestamp;
		/// <summary>
		/// Collects callbacks from hides that found blocking ids still registered, so the hide
		/// triggered by the last release runs them all.
		/// </summary>
		Action _waitForReleaseCallback;

		const float FADE_IN_DURATION = 0.5f;
		const float FADE_OUT_DURATION = 0.5f;

		List<string> _blockingIds;

		void Awake ()
		{
			_blockingIds = new List<string> ();
			_waitForReleaseCallback = () => {};
			_state = State.Idle;
		}

		#region ILoadingScreenService implementation
		public void StartLoading ()
		{
			StartLoading (()=>{});
		}

		public void StartLoading (System.Action callback)
		{
			if (_state == State.Idle) {
				_earliestFinishingTimestamp = Time.time + FADE_IN_DURATION;
				_state = State.Active;
				uiTransitionState.RegisterTransition ();
				StartCoroutine (ShowLoadingScreen (callback));
			} else {
                if(callback != null)
			    	callback ();
			}
		}

		IEnumerator ShowLoadingScreen (System.Action callback)
		{
            loadingSpinnerScreen.Show();

			yield return new WaitForSeconds(FADE_IN_DURATION);
            
			if (onLoadingScreenActivated != null) {
				onLoadingScreenActivated.Dispatch () ;
			}
			if (callback != null) {
				callback ();
			}
		}

		public void RegisterBlockingId (string id)
		{
			if (!_blockingIds.Contains (id)) {
				_blockingIds.Add (id); 
			} else {
				Log.WarningFormat("LOADING: UNABLE TO REGISTER ID ({0}). IT IS ALREADY REGISTERED!", id);
			}
		}

		public void ReleaseBlockingId (string id)
		{
			if (_blockingIds.Contains (id)) {
				_blockingIds.Remove (id);
				if (_blockingIds.Count == 0 && _state == State.ShouldFinish) {
					StartHideCoroutine(_waitForReleaseCallback, 0f);
				}
			} else {
				Log.WarningFormat("LOADING: UNABLE TO RELEASE ID ({0}). IT WAS NOT REGISTERED!", id);
			}
		}

		public void FinishLoading ()
		{
			FinishLoading (()=>{}, 0f);
		}

		public void FinishLoading (System.Action callback, float delay = 0f)
		{
			if (_state == State.Active) {
				_state = State.ShouldFinish;

				StartHideCoroutine(callback, delay);

			} else {
                if(callback != null)
			    	callback ();
			}
		}

		void StartHideCoroutine(Action callback, float delay)
		{
			// Example: finishing 0.2 s after StartLoading with a delay of 0 waits max(0.3, 0) =
			// 0.3 s.
			StartCoroutine (HideLoadingScreen (Mathf.Max (_earliestFinishingTimestamp - Time.time, delay), callback));
		}

		IEnumerator HideLoadingScreen (float delay, System.Action callback)
		{
			if (_blockingIds.Count == 0) {
				_state = State.Finishing;
				
				// Unloading unused assets runs before the delay and the fade-out, so the spinner
				// stays up until it completes.
				AsyncOperation async = Resources.UnloadUnusedAssets();
				yield return async;

				yield return new WaitForSeconds (delay);

                loadingSpinnerScreen.Hide();

                yield return new WaitForSeconds(FADE_OUT_DURATION);

                uiTransitionState.UnregisterTransition ();
				if (callback != null) {
					callback ();
				}

				_waitForReleaseCallback = () => {};
				_state = State.Idle;
			} else {
				// The state stays ShouldFinish here, which is what lets ReleaseBlockingId restart
				// the hide.
				_waitForReleaseCallback += callback;
			}
        }
        #endregion
    }
}
