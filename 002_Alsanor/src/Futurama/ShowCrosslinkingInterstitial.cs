/*
 * Shows a crosslinking interstitial, handing it onContinue, when crosslinking is enabled, the
 * device is not excluded by the A/B split, and content is available. Otherwise it calls onContinue
 * immediately, so the caller's flow continues on either path.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.DeviceInfo;

namespace Alsanor.Futurama
{
	public class ShowCrosslinkingInterstitial : Command
	{
		[Inject]
		public ICrosslinkingInterstitialsService crosslinkingInterstitialsService { get; set; }
		
		[Inject]
		public Action onContinue { get; set; }
		
		[Inject]
		public bool useDefaultLoadingScreenBehaviour { get; set; }
		
		[Inject]
		public ISettings settings { get; set; }
		
		public override void Execute()
		{
			if(settings.enableCrosslinking && !IsExcludedDeviceIdByABTest() && crosslinkingInterstitialsService.contentAvailable)
			{
				crosslinkingInterstitialsService.Show(onContinue, useDefaultLoadingScreenBehaviour);
			}
			else
			{
				onContinue();
			}
		}

		private bool IsExcludedDeviceIdByABTest()
		{
			long did;
			if (Int64.TryParse(DeviceId.uniqueIdentifier, out did))
			{
				// Numeric device ids whose remainder by the divider equals 3 are excluded. For
				// example, divider 10 and id 1234563 give 3, so that device is excluded. An id
				// that does not parse as a long is never excluded.
				bool excluded = did % settings.crosslinkingABTestDivider == 3;
				Log.Info("CROSSLINKING: ABTEST - deviceid: " + did + " divider: " + settings.crosslinkingABTestDivider + " is excluded: " + excluded);
				return excluded;
			}
			Log.Warning("CROSSLINKING: Couldn't parse device id");
			return false;
		}
	}
}
