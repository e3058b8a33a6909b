/*
 * Registers the service implementations a headless run uses, as one command in the app context's
 * init chain. Plain classes are bound as cross-context singletons that the injector builds on
 * first request. Scene services are created at once as components on new GameObjects and bound by
 * value. Last, the shared tick service is resolved and given the frame update signal.
 */
using Alsanor.UserFramework;
using Alsanor.UserFramework.Storage;

namespace Alsanor.Futurama
{
    public class BindHeadlessServices : strange.extensions.command.impl.Command
    {
        public override void Execute()
        {
            Bind<IConfigService, HeadlessConfigService>();
            Bind<ITickService, HeadlessTickService>();
            Bind<ITrackingService, HeadlessTrackingService>();
            Bind<IUserDataService, HeadlessUserDataService>();
            Bind<ILocalizationService, HeadlessLocalizationService>();
            Bind<IFacebookService, HeadlessFacebookService>();
            // Gives the same binding as the Bind helper, written out in full.
            injectionBinder.Bind<IAudioService>().To<HeadlessAudioService>().ToSingleton().CrossContext();
            // The services without a headless form run as components of the scene; their files go to the
            // engine's data folder.
            Utils.StoragePaths.SecureStoragePath = UnityEngine.Application.persistentDataPath;
            BindComponent<ITimeService, TimeService>();
            BindComponent<ILoadingScreenService, LoadingScreenService>();
            BindComponent<IScreenOrientationService, ScreenOrientationService>();
            BindComponent<IAchievementsService, AchievementsService>();
            // BindComponent returns the new component, so its cdnConfig can be set at once;
            // ICDNConfig must already be bound by an earlier command.
            BindComponent<IAssetService, AssetService>().cdnConfig = injectionBinder.GetInstance<ICDNConfig>();

            var tickService = injectionBinder.GetInstance<ITickService>();
            tickService.frameUpdateSignal = injectionBinder.GetInstance<FrameUpdateSignal>();
        }

        private void Bind<TInterface, TService>()
        {
            // ToSingleton reuses one lazily built TService for every request, and CrossContext
            // makes the binding visible from other contexts.
            injectionBinder.Bind<TInterface>().To<TService>().ToSingleton().CrossContext();
        }

        private TService BindComponent<TInterface, TService>() where TService : UnityEngine.Component
        {
            // The GameObject takes the type's name, so TimeService lives on a GameObject called
            // "TimeService".
            var service = new UnityEngine.GameObject(typeof(TService).Name).AddComponent<TService>();
            // ToValue binds this existing instance, so the injector never constructs one.
            injectionBinder.Bind<TInterface>().ToValue(service).CrossContext();
            return service;
        }
    }
}
