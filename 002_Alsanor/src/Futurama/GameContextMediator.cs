using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	//This is the view interface layer protection via the mediator
	public class GameContextMediator : Alsanor.Strange.Mediators.Mediator<IGameContextView> 
	{

		[Inject]
		public ILevel level{get;set;}

		[Inject]
		public ITutorial tutorial{get;set;}

		[Inject]
		public GameStartedSignal gameStartedSignal{get;set;}

		[Inject]
		public ShowPreGameBoostBannerSignal showPreGameBoost { get; set; }

		[Inject]
		public TriggerCameraShakeSignal triggerCameraShake { get; set; }

		[Inject]
		public ILocalizationService localService { get; set; }

		[Inject]
		public IScreenOrientationService orientationService { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public GetPrefabsToPreloadSignal getPrefabsToPreload { get; set; }

		private Alsanor.Strange.Mediators.IMediatableView _companionView;
		private Alsanor.Strange.Mediators.IMediatableView _tutorialView;

		public override void OnRegister()
		{
			var boardView = view.CreateSubView("Prefabs/Game/Board");

			mediateView.Dispatch(boardView);
			mediateView.Dispatch(view.tutorialView);
			mediateView.Dispatch(view.backgroundView);

            var isAndroidDevice = false;

            PrewarmPrefabs();

            #if UNITY_ANDROID
                isAndroidDevice = true;
            #endif

            if (!isAndroidDevice)
            {
                _companionView = CreateUGUISubView("Prefabs/UI/Companion");
            }

            if (tutorial.hasSteps)
            {
                _tutorialView = CreateUGUISubView("Prefabs/UI/TutorialUIScreen");
            }

            gameStartedSignal.AddListener(OnGameStarted);
			orientationService.prepareOrientationChange += OnPrepareOrientationChange;

            showPreGameBoost.AddListener(ShowBoostBanner);
            triggerCameraShake.AddListener(view.TriggerCameraShake);

            OnPrepareOrientationChange(orientationService.currentOrientation);

			base.OnRegister();
		}

		public override void OnRemove()
		{
		    if (_companionView != null)
		    {
				_companionView.Remove();
			}

			if (_tutorialView != null)
		    {
				_tutorialView.Remove();
			}

            showPreGameBoost.RemoveListener(ShowBoostBanner);
            triggerCameraShake.RemoveListener(view.TriggerCameraShake);

            gameStartedSignal.RemoveListener(OnGameStarted);
			orientationService.prepareOrientationChange -= OnPrepareOrientationChange;

			base.OnRemove();
		}

        private void PrewarmPrefabs()
        {
            var prewarm = new Dictionary<string, int>();
            getPrefabsToPreload.Dispatch(prewarm);
            view.PrewarmPool(prewarm);
        }

        private void ShowBoostBanner(BoostType type)
        {
            view.ShowBoostBanner(localService.GetText("boost_banner_" + type), type);
        }

        private void OnGameStarted()
        {
            var isAndroidDevice = false;
            #if UNITY_ANDROID
                isAndroidDevice = true;
            #endif
            if (!isAndroidDevice)
            {
                view.OnGameStarted();
            }
            gameStartedSignal.RemoveListener(OnGameStarted);
        }

		private Alsanor.Strange.Mediators.IMediatableView CreateUGUISubView(string viewId)
		{
		    var view = this.view.GetUIRootView(UIScreenTypeId.UGUI).CreateSubView(viewId);
            mediateView.Dispatch(view);
            return view;
		}

		private void OnPrepareOrientationChange(ScreenOrientation orientation)
		{
			var shiftCamera = (orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight) && 
							  !(levelDataProvider.currentLevelIndex == 0 && levelDataProvider.currentWorldIndex == 0);
			view.ShiftCamera(shiftCamera);
		}
	}
	
}
