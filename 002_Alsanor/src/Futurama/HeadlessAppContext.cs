/*
 * Context for the headless app. Its async init binds cross-context signals, app signals, models,
 * commands and mediators, then the headless services, and finally starts the app. The sync init
 * adds nothing further.
 */
namespace Alsanor.Futurama
{
    public class HeadlessAppContext : FuturamaContext, IHeadlessFuturamaContext
    {
        public HeadlessAppContext(IContextView view) : base(view)
        {
        }

        protected override void BindAsyncInitCommands()
        {
            // StartHeadlessApp injects the ticker and signals bound by the earlier steps, so it
            // must stay last in this list.
            BindAsyncInitContextSignal()
                .To<BindCrossContextSignalsFromApp>()
                .To<BindAppSignals>()
                .To<BindAppModels>()
                .To<BindAppCommands>()
                .To<BindAppMediators>()
                .To<BindHeadlessServices>()
                .To<StartHeadlessApp>();
        }

        protected override void BindSyncInitCommands()
        {
            BindSyncInitContextSignal();
        }

        /// <summary>
        /// Exposes the protected commandBinder, so code that holds only IHeadlessFuturamaContext
        /// can bind commands.
        /// </summary>
        strange.extensions.command.api.ICommandBinder IHeadlessFuturamaContext.commandBinder
        {
            get { return commandBinder; }
        }
    }
}
