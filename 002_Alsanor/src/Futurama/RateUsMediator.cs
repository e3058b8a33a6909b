/*
 * Drives a rate-us screen with three choices, and each choice ends in Quit, which advances to the
 * next level with rewards shown. Rating and reminding first update and save the user record, while
 * declining leaves it unchanged.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using usit.impl;

namespace Alsanor.Futurama
{
	public class RateUsMediator : ManagedMediator<IRateUsView> 
	{
		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }
		
		[Inject]
		public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }
		
		protected override void WireUp()
		{
			view.onRateUs += OnRateUs;
			view.onDecline += OnDecline;
			view.onRemindMeLater += OnRemindMeLater;

			RefreshView();
		}

		protected override void TearDown()
		{
			view.onRateUs -= OnRateUs;
			view.onDecline -= OnDecline;
			view.onRemindMeLater -= OnRemindMeLater;
		}

		public override void RefreshView()
		{
			view.titleText = localizationService.GetText("ui_rate_us_title");
			view.captionText = localizationService.GetText("ui_rate_us_caption");
			view.rateUsText = localizationService.GetText("button_rate_us");
			view.declineText = localizationService.GetText("button_decline");
			view.remindMeLaterText = localizationService.GetText("button_remind_me_later");
		}

		private void OnRateUs()
		{
			user.showRateUsScreen = true;
			// This is the same literal that LikeUsMediator compares against, so it decides which
			// caption that prompt shows.
			user.ratedVersion = "1.12.0";
			saveUser.Dispatch(true);

			Quit();

			// The URL opens after Quit has already dispatched the level advance.
			if(settings.rateUsURL != String.Empty)
				Application.OpenURL(settings.rateUsURL);
		}

		private void OnDecline()
		{
			Quit();
		}

		private void Quit()
		{
			bool showRewards = true;
			advanceToNextLevel.Dispatch(_screenId, showRewards);
		}

		private void OnRemindMeLater()
		{
			// Schedules the next prompt a set number of levels ahead: with progress 10 and a
			// reminder setting of 5, this stores 15.
			user.askToRateUsAfterLevel = levelDataProvider.currentLevelProgress.ToInt() + settings.rateUsReminderAfterNumberOfLevels;
			user.showRateUsScreen = true;
			saveUser.Dispatch(true);

			Quit();
		}
	}
}
