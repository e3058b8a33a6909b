/*
 * Describes transition tracking: a count of views in transition, register and unregister calls,
 * and a recorded duration.
 */
namespace Alsanor.Futurama
{
    public interface IUITransitionState
    {
        bool transitionsActive { get; }
        int amountViewsInTransition { get; }

        float transitionDuration { get; }

        void RegisterTransition();

        void UnregisterTransition();

        void RegisterTransitionDuration(float duration);
    }
}
