/*
 * Pause menu view that plays the IN animation when enabled. Each button handler plays OUT and
 * passes the matching event to TriggerAnimation instead of raising it directly, and the text
 * setters write straight to their labels.
 */
using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class ComicContextMenuView : BannerView, IComicContextMenuView
	{
		public TextMeshProUGUI resumeLabel;
		public TextMeshProUGUI shareLabel;
		public TextMeshProUGUI replayLabel;
		public TextMeshProUGUI quitLabel;

		/// <summary>
		/// Each event starts with an empty delegate, so it is never null when it is read and handed
		/// to TriggerAnimation, even with no subscriber.
		/// </summary>
		public event Action onResume = delegate { };
		public event Action onShare = delegate { };
		public event Action onReplay = delegate { };
		public event Action onQuit = delegate { };

		public string resumeText
		{
			set
			{
				resumeLabel.text = value;
			}
		}

		public string shareText
		{
			set
			{
				shareLabel.text = value;
			}
		}

		public string replayText
		{
			set
			{
				replayLabel.text = value;
			}
		}

		public string quitText
		{
			set
			{
				quitLabel.text = value;
			}
		}

		private void OnEnable()
		{
			TriggerAnimation ("IN", 0f, null);
		}

		public void OnResume()
		{
			TriggerAnimation ("OUT", 0f, onResume);
		}

		public void OnShare()
		{
			TriggerAnimation ("OUT", 0f, onShare);
		}

		public void OnReplay()
		{
			TriggerAnimation ("OUT", 0f, onReplay);
		}

		public void OnQuit()
		{
			TriggerAnimation ("OUT", 0f, onQuit);
		}
	}
}
