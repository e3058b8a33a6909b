/*
 * Binds six signal types as container singletons with no command attached, so everything that
 * injects one gets the same instance, and dispatching it reaches only the listeners added to that
 * shared object.
 */
using strange.extensions.command.impl;
using strange.extensions.injector.api;

namespace Alsanor.Solvovio
{
    public class BindGameSignals : Command
    {
        public override void Execute()
        {
            BindSignal<AddViewComponentSignal>();
            BindSignal<AddTouchColliderSignal>();
            BindSignal<ShowTutorialStepSignal>();
            BindSignal<TutorialFinishedSignal>();
            BindSignal<CompanionUpdatedSignal>();
            BindSignal<TriggerCameraShakeSignal>();
        }

        private IInjectionBinding BindSignal<T>()
        {
            return injectionBinder.Bind<T>().ToSingleton();
        }
    }
}
