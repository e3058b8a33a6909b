/*
 * Registers the app's model types with the injection binder so that each interface resolves to one
 * shared instance of its class. Execute runs the bindings between a timing Mark and MarkEnd, and
 * every binding goes through the private Bind helper, which applies ToSingleton. All bindings
 * except the two mediator ones are also marked CrossContext, so other contexts sharing the
 * cross-context binder get the same instances.
 */
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class BindAppModels : Command
	{
		public BindAppModels()
		{
		}

		public override void Execute()
		{
			Alsanor.Utils.Timer.Mark("BindAppModels");
			// The mediator mapping and cache stay local to this context; BindAppMediators receives
			// this IMediatorMapping binding through injection.
			Bind<IMediatorMapping, MediatorMapping>();
			Bind<IMediatorCache, MediatorCache>();

			Bind<ITimeTicker, TimeTicker>().CrossContext();
			Bind<IGeneral, General>().CrossContext();
			Bind<ISettings, Settings>().CrossContext();
			Bind<IWorldConfig, WorldConfig>().CrossContext();
			Bind<IShop, Shop>().CrossContext();
			Bind<IAnnouncement, Announcement>().CrossContext();
			Bind<ILevelDataProvider, LevelDataProvider>().CrossContext();

			Bind<IUIFlow, UIFlow>().CrossContext();
			Bind<IUIState, UIState>().CrossContext();
			Bind<IUITransitionState, UITransitionState>().CrossContext();
			Bind<IGame, Game>().CrossContext();
			Bind<IUser, User>().CrossContext();
			Bind<IPricing, Pricing>().CrossContext();
			Bind<ITutorialList, TutorialList>().CrossContext();
			Bind<ILastRoundStatistics, LastRoundStatistics>().CrossContext();
			Bind<IColors, Colors>().CrossContext();
			Bind<IBoostsConfig, BoostsConfig>().CrossContext();
			Bind<ILives, Lives>().CrossContext();
			Bind<IPregameBoost, PregameBoost>().CrossContext();
			Bind<IFakeFriends, FakeFriends>().CrossContext();
			Bind<IBarks, Barks>().CrossContext();
			Bind<IRateUsStatistics, RateUsStatistics>().CrossContext();
			Bind<ISession, Session>().CrossContext();
			Bind<IEvents, Events>().CrossContext();
			Bind<IOffers, Offers>().CrossContext();
			Bind<ICollections, Collections>().CrossContext();
			Bind<ITwitcherConfig, TwitcherConfig>().CrossContext();
			Bind<ITwitcherUserFeed, TwitcherUserFeed>().CrossContext();
			Bind<ICDNConfig, CDNConfig>().CrossContext();
			Bind<IDataSync, DataSync>().CrossContext();
			Bind<IShips, Ships>().CrossContext();
			Bind<ICredits, Credits>().CrossContext();
			Alsanor.Utils.Timer.MarkEnd();
		}

		/// <summary>
		/// Returns the binding so callers can chain CrossContext onto it; ToSingleton means the
		/// first GetInstance or injection creates the object and every later one reuses it.
		/// </summary>
		private IInjectionBinding Bind<TInterface, TClass>()
		{
			return injectionBinder.Bind<TInterface>().To<TClass>().ToSingleton();
		}
	}
}
