/*
 * Binds the app-context signals as singletons, so every class injecting one of these signal types
 * receives the same instance and a Dispatch in one place reaches listeners added in another. None
 * is marked CrossContext, so they resolve only in this context; BindServices fetches several of
 * them with GetInstance, so these bindings need to exist by the time it runs.
 */
using strange.extensions.command.impl;
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class BindAppSignals : Command
	{
		public BindAppSignals()
		{
		}

		public override void Execute()
		{
			Alsanor.Utils.Timer.Mark("BindAppSignals");
			BindSignal<UpdateAppUISignal>();
			BindSignal<GoToBackgroundSignal>();
			BindSignal<PaymentServiceStatusChangedSignal>();
			BindSignal<PurchaseFinishedSignal>();
			BindSignal<StartCurrentLevelSignal>();
			BindSignal<OnBackButtonPressedSignal>();
			BindSignal<ResolveIdentityConflictSignal>();
			BindSignal<UserDataUpdatedSignal>();
			BindSignal<SocialIDLoginStatusChangedSignal>();
			BindSignal<HandleVideoAdsRewardSignal>();
			BindSignal<VideoAdsStatusUpdatedSignal>();
			BindSignal<HelpshiftNotificationCountUpdatedSignal>();
			BindSignal<LanguageChangedSignal>();
			BindSignal<RestartComicSignal>();
			BindSignal<QuitComicSignal>();
			BindSignal<WorldMapLoadedSignal>();
			BindSignal<HideFacebookPopupSignal>();
			BindSignal<StartCreditsSignal>();
			Alsanor.Utils.Timer.MarkEnd();
		}

		/// <summary>
		/// With no To call, the signal type is bound to itself as its own concrete class.
		/// </summary>
		private IInjectionBinding BindSignal<T>()
		{
			return injectionBinder.Bind<T>().ToSingleton();
		}
	}
}
