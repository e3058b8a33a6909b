/*
 * Builds a localized, plural-aware confirmation text for a deep-link entry and shows it as an
 * Android toast through the Unity player's current activity.
 */
using System;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{

	public class HandleDeepLink : Command
	{
		private const string SINGULAR_SUFFIX = "_singular";
		private const string PLURAL2TO4_SUFFIX = "_plural2to4";
		private const string PLURAL5ORMORE_SUFFIX = "_plural5ormore";

		[Inject] public BeginUnlimitedLivesSignal beginUnlimitedLives { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public ILocalizationService localizationService { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }

		public override void Execute()
		{
		}

		private static string GetDeepLink()
		{
			string ret = string.Empty;
			return ret;
		}

		private void ShowConfirmationMessage(Settings.DeepLinks.Entry deepLinkData)
		{
			var suffix = SINGULAR_SUFFIX;

			// Quantity 1 keeps the singular suffix, 5 or more uses the five-or-more suffix, and
			// every other value, including 0 and negatives, uses the two-to-four suffix.
			if (deepLinkData.quantity != 1)
			{
				if (deepLinkData.quantity >= 5)
					suffix = PLURAL5ORMORE_SUFFIX;
				else
					suffix = PLURAL2TO4_SUFFIX;
			}

			// The key joins the lower-cased action name and the suffix, and the quantity goes in
			// as a formatting argument; for quantity 3 the key ends in "_plural2to4".
			var message = localizationService.GetText("ui_deeplink_message_" + deepLinkData.action.ToString().ToLowerInvariant() + suffix, deepLinkData.quantity);

			ShowDialog(message);
		}

		private void ShowDialog(string message)
		{
			// Goes through Unity's Java bridge: it reads the static currentActivity from
			// UnityPlayer and calls a method named showToast on it, so it needs an Android runtime
			// whose activity provides that method.
			var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			Log.Info("HANDLE DEEP LINK ShowConfirmationMessage 01: jc:" + jc + " jc==null:" + (jc == null));
			AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			Log.Info("HANDLE DEEP LINK ShowConfirmationMessage 02");
			currentActivity.Call("showToast", message);
			Log.Info("HANDLE DEEP LINK ShowConfirmationMessage 03");
		}
	}
}
