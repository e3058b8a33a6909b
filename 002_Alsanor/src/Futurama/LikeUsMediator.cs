/*
 * Drives a like-us prompt. It fills the view's texts from localization, and either answer clears
 * the user's rate-prompt state, saves it and dispatches a yes or no event. Handlers are attached
 * in WireUp and removed in TearDown.
 */
using System;
using strange.extensions.signal.impl;
using UnityEngine;
using strange.extensions.mediation.impl;
using usit.impl;

namespace Alsanor.Futurama
{
	public class LikeUsMediator : ManagedMediator<ILikeUsView> 
	{
		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }
		
		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }
		
		protected override void WireUp()
		{
			view.onYes += OnYes;
			view.onNo += OnNo;

			RefreshView();
		}

		protected override void TearDown()
		{
			view.onYes -= OnYes;
			view.onNo -= OnNo;
		}

		protected override void OnShow()
		{
			base.OnShow();
			loadingScreenService.FinishLoading();
		}

		public override void RefreshView()
		{
			// The update caption is used only when a rated version is stored and
			// AppVersion.Compare of the hard-coded version against it is positive; a null or empty
			// value short-circuits to false before Compare runs.
			bool isUpdate = !String.IsNullOrEmpty(user.ratedVersion) && AppVersion.Compare("1.12.0", user.ratedVersion) > 0;

			view.titleText = localizationService.GetText("ui_like_us_title");
			view.captionText = localizationService.GetText(isUpdate ? "ui_like_us_caption_update" : "ui_like_us_caption");
			view.yesText = localizationService.GetText("button_yes");
			view.noText = localizationService.GetText("button_no");
		}

		private void UpdateUser()
		{
			user.askToRateUsAfterLevel = 0;
			user.showRateUsScreen = false; 
			saveUser.Dispatch(true);
		}

		private void OnYes()
		{
			UpdateUser();
			managedViewEvent.Dispatch("!Yes");
		}

		private void OnNo()
		{
			UpdateUser();
			managedViewEvent.Dispatch("!No");
		}
	}
}
