/*
 * Connects the background view to game signals. Cover-alpha changes go straight to the view. The
 * last-hurrah background animation turns on when the last hurrah starts and off when the match
 * ends. The view is then told to show the current world's background. A blocking id is held on the
 * loading screen service from registration until the view raises onLoadingBackgroundFinished.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class BackgroundMediator : Mediator<IBackgroundView>
	{
		private const string BLOCKING_LOADING_ID = "background";
		
		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }
		
		[Inject]
		public SetBackgroundCoverAlphaSignal setBackgroundCoverAlpha { get; set; }
		
		[Inject]
		public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }
		
		[Inject]
		public StartLastHurrahSignal startLastHurrah { get; set; }
		
		[Inject]
		public HandleMatchEndSignal handleMatchEnd { get; set; }

		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			setBackgroundCoverAlpha.AddListener(view.SetCoverAlpha);
			startLastHurrah.AddListener (OnStartLastHurrah);
			handleMatchEnd.AddListener(OnMatchEnd);
			view.onLoadingBackgroundFinished += OnLoadingBackgroundFinished;

		    // Registered before UpdateBackground, so the block is already in place when the
		    // background is set.
		    loadingScreenService.RegisterBlockingId(BLOCKING_LOADING_ID);
			
			UpdateBackground ();
		}
		
		public override void OnRemove()
		{
			base.OnRemove();

			// These undo each subscription made in OnRegister, so a removed mediator stops
			// reacting to signals and view events.
			setBackgroundCoverAlpha.RemoveListener(view.SetCoverAlpha);
			startLastHurrah.RemoveListener (OnStartLastHurrah);
			handleMatchEnd.RemoveListener(OnMatchEnd);
			view.onLoadingBackgroundFinished -= OnLoadingBackgroundFinished;
		}

		void OnLoadingBackgroundFinished()
		{
            loadingScreenService.ReleaseBlockingId(BLOCKING_LOADING_ID);
		}

		void OnStartLastHurrah()
		{
			view.SetLastHurrahBackgroundAnimation (true);
		}
		
		void OnMatchEnd(LastRoundStatistics.Result result, int score)
		{
			view.SetLastHurrahBackgroundAnimation(false);
		}
		
		void UpdateBackground()
		{
			view.SetBackground (levelDataProvider.currentWorldIndex);
		}

	}
}
