// Stand-in for the Helpshift SDK: support screens that report not available; nothing is sent, so nothing is kept.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Helpshift
{
	/// <summary>
	/// No support service is reachable here: the screens say so in the log, data given for it is dropped and there
	/// are no unread messages.
	/// </summary>
	public class HelpshiftSdk
	{
		static readonly HelpshiftSdk _instance = new HelpshiftSdk();

		public static HelpshiftSdk getInstance()
		{
			return _instance;
		}

		public void install()
		{
		}

		public void registerDeviceToken(string deviceToken)
		{
		}

		public void setSDKLanguage(string locale)
		{
		}

		public void setUserIdentifier(string identifier)
		{
		}

		public void updateMetaData(Dictionary<string, object> metaData)
		{
		}

		public void handlePushNotification(Dictionary<string, object> notificationData)
		{
		}

		public int getNotificationCount(bool isAsync)
		{
			return 0;
		}

		public void showFAQs()
		{
			Debug.LogWarning("Helpshift: support is not available");
		}

		public void showConversation(Dictionary<string, object> configMap)
		{
			Debug.LogWarning("Helpshift: support is not available");
		}
	}
}

namespace Helpshift.Campaigns
{
	/// <summary>
	/// Campaign properties would go to the support service: none is reachable, so none is added.
	/// </summary>
	public class HelpshiftCampaigns
	{
		static readonly HelpshiftCampaigns _instance = new HelpshiftCampaigns();

		public static HelpshiftCampaigns getInstance()
		{
			return _instance;
		}

		public bool AddProperty(string key, DateTime value)
		{
			return false;
		}

		public bool AddProperty(string key, bool value)
		{
			return false;
		}

		public bool AddProperty(string key, int value)
		{
			return false;
		}
	}
}
