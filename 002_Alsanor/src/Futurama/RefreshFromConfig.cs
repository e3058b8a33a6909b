/*
 * Copies freshly fetched config sections into the app's models, but only when
 * configService.updatePending is set. Each model's Update receives its named section from
 * configService.configs. The flag is then cleared, the log records general.configVersion, and the
 * Facebook request service takes its block durations from the new settings. Timer marks bracket
 * the whole command whether or not an update is pending.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class RefreshFromConfig : Command
	{
		[Inject] public IConfigService configService { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IGeneral general { get; set; }
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public IPricing pricing { get; set; }
		[Inject] public ITutorialList tutorials { get; set; }
		[Inject] public IUIFlow uiFlow { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public IBoostsConfig boostsConfig { get; set; }
		[Inject] public ITrackingService trackingService { get; set; }
		[Inject] public IWorldConfig worldConfig { get; set; }
		[Inject] public ITwitcherConfig twitcherConfig { get; set; }
		[Inject] public ICDNConfig cdn { get; set; }
		[Inject] public IEvents events { get; set; }
		[Inject] public IOffers offers { get; set; }
		[Inject] public ICollections collections { get; set; }
		[Inject] public IShips ships { get; set; }
		[Inject] public IShop shop { get; set; }
		[Inject] public IFacebookService facebookService { get; set; }
		[Inject] public IAnnouncement announcement { get; set; }
		[Inject] public ICredits credits { get; set; }

		public override void Execute()
		{
			Utils.Timer.Mark("RefreshFromConfig");
			if (configService.updatePending)
			{
				general.Update(configService.configs["general"]);
				// The settings object is updated before its sub-sections, each of which is read
				// from its own settings_ config key.
				settings.Update(configService.configs["settings"]);
				settings.view.Update (configService.configs["settings_view"]);
				settings.adaptiveDifficulty.Update (configService.configs["settings_adaptive_difficulty"]);
				settings.smartRefill.Update (configService.configs["settings_smart_refill"]);
				settings.releaseDates.Update (configService.configs["settings_release_dates"]);
				settings.progressive.Update (configService.configs["settings_progressive"]);
				settings.abTests.Update (configService.configs["settings_ab_tests"]);
				settings.twitcher.Update(configService.configs["settings_twitcher"]);
				settings.adSpin.Update(configService.configs["settings_adspin"]);
				settings.diamondWheel.Update(configService.configs["settings_diamond_wheel"]);
				settings.epilogueArtGallery.Update(configService.configs["settings_epilogue_art_gallery"]);
				settings.deepLinks.Update(configService.configs["settings_deeplinks"]);
				settings.buyerTutorials.Update(configService.configs["settings_buyer_tutorials"]);
				worldConfig.Update(configService.configs["worlds"]);
				// levelDataProvider is fed the already-updated worldConfig.worlds rather than a
				// config section, so it must follow the worlds update.
				levelDataProvider.Update (worldConfig.worlds);
				uiFlow.Update(configService.configs ["ui"]);
				twitcherConfig.Update(configService.configs["twitcher"]);
				cdn.Update (configService.configs["cdn"]);
				events.Update (configService.configs["events"]);
				offers.Update(configService.configs["offers"]);
				collections.Update(configService.configs["collections"]);
				ships.Update(configService.configs["ships"]);
				shop.Update (configService.configs["shop"]);
				announcement.Update (configService.configs["announcement"]);
				credits.Update (configService.configs["credits"]);
				pricing.Update(configService.configs["pricing"]);
				tutorials.Update(configService.configs["tutorials"]);
				boostsConfig.Update(configService.configs["game_boosts"]);
				// The flag is cleared only after every Update returns. If one throws,
				// updatePending stays true and the next run applies all sections again.
				configService.updatePending = false;
				// general.configVersion is read after general.Update, so the log carries the new
				// version.
				Log.configVersion = general.configVersion.ToString();

				// Copied from settings, so this has to follow the settings update.
				// The headless Facebook service has no request service.
				if (facebookService.requestService != null)
				{
					facebookService.requestService.blockDurationLives = settings.requestBlockDurationLives;
					facebookService.requestService.blockDurationSocial = settings.requestBlockDurationSocial;
				}
				Log.Info("APP : READ NEW CONFIG DATA FROM SERVICES");
			}
			Utils.Timer.Mark("RefreshFromConfig :: DONE");
		}
	}
}
