/*
 * Fills the event info popup from the current event and keeps its countdown running on the slow
 * update signal. RefreshView sets texts whose keys are built from the event type, selects the
 * matching panel and turns timer updates on. OnSlowUpdate computes the time left until the event
 * ends. Once that time goes negative, it turns updates off, dispatches UpdateEventsSignal and
 * closes the popup.
 */
using System;
using strange.extensions.mediation.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class EventInfoMediator : ManagedMediator<IEventInfoView>
	{
		/// <summary>
		/// Keys are prefix + the type's key base + suffix, such as "ui_event_info_" + base +
		/// "_title".
		/// </summary>
		private const string LOCA_KEY_PREFIX = "ui_event_info_";
		private const string LOCA_KEY_SUFFIX_TITLE = "_title";
		private const string LOCA_KEY_SUFFIX_DESCRIPTION = "_description";

		/// <summary>
		/// Set by RefreshView and cleared when the event expires, so expiry is handled once per
		/// refresh.
		/// </summary>
		private bool _shouldUpdateTimer;

		[Inject]
		public IEvents events { get; set; }

		[Inject]
		public SlowUpdateSignal slowUpdate { get; set; }

		[Inject]
		public UpdateEventsSignal udpateEvents { get; set; }

		protected override void WireUp()
		{
			view.onClose += OnClose;
			slowUpdate.AddListener(OnSlowUpdate);
		}

		protected override void TearDown()
		{
			view.onClose -= OnClose;
			slowUpdate.RemoveListener(OnSlowUpdate);
		}

		public override void RefreshView()
		{
			if (events.currentEvent != null)
			{
				EventTypeId eventType = events.currentEvent.eventType;

				view.titleText = GetTitle(eventType);
				view.buttonText = localizationService.GetText("ui_event_info_close_button");
				view.countdownCaptionText = localizationService.GetText("ui_event_info_countdown_label");
				view.descriptionText = GetDescription(eventType);
				view.daysLabelText = localizationService.GetText("ui_countdown_label_days");
				view.hoursLabelText = localizationService.GetText("ui_countdown_label_hours");
				view.minutesLabelText = localizationService.GetText("ui_countdown_label_minutes");
				view.secondsLabelText = localizationService.GetText("ui_countdown_label_seconds");
				view.movesLabelText = localizationService.GetText("ui_gamehud_moves");

				if (events.currentEventType == EventTypeId.HurrahMoreScore)
				{
					// Only this event type shows a multiplier, as "x" followed by its value, for
					// example "x2". Other types leave the label as it was.
					view.lastHurrahText = "x" + events.currentEvent.options.As<EventOptionsHurrahMoreScore>().multiplier;
				}

				view.Setup(eventType);
			}

			// This is set even when no event exists, because OnSlowUpdate checks the event for
			// null itself.
			_shouldUpdateTimer = true;
		}

		private void UpdateTimer(TimeSpan timeSpan)
		{
			view.daysValueText = timeSpan.Days.ToString("d2");
			view.hoursValueText = timeSpan.Hours.ToString("d2");
			view.minutesValueText = timeSpan.Minutes.ToString("d2");
			view.secondsValueText = timeSpan.Seconds.ToString("d2");
		}

        private void OnSlowUpdate(float deltaTime)
        {
			if (events.currentEvent != null && _shouldUpdateTimer)
			{
				var remainingTime = events.currentEvent.end - Time.UtcNow();
				// Once the end time has passed, the flag is cleared first so later slow updates do
				// not dispatch again.
				if (remainingTime.TotalSeconds < 0.0)
				{
					_shouldUpdateTimer = false;
					udpateEvents.Dispatch();
					OnClose();
				}
				else
				{
					UpdateTimer(remainingTime);
				}
			}
		}

		private string GetTitle(EventTypeId eventType)
		{
			string locaKey = string.Format("{0}{1}{2}", LOCA_KEY_PREFIX, EventTypeIdHelper.GetLocaKeyBase(eventType), LOCA_KEY_SUFFIX_TITLE);

			return localizationService.GetText(locaKey);
		}

		private string GetDescription(EventTypeId eventType)
		{
			string locaKey = string.Format("{0}{1}{2}", LOCA_KEY_PREFIX, EventTypeIdHelper.GetLocaKeyBase(eventType), LOCA_KEY_SUFFIX_DESCRIPTION);

			return localizationService.GetText(locaKey);
		}

		private void OnClose()
		{
			IfAcceptingInput(delegate
			{
				// Unlike the other screens here, the close event carries this screen's id before
				// "!Close".
				managedViewEvent.Dispatch(_screenId + "!Close");
			});

		}

        /// <summary>
        /// The back button goes through the same input check, which OnClose then repeats.
        /// </summary>
        protected override void OnBackButtonPressed()
        {
            IfAcceptingInput(OnClose);
        }
    }
}
