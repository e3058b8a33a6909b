/*
 * Context view contract that exposes a tutorial view, creates sub views by prefab id, returns root
 * views by screen type and toggles visibility.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ITutorialGameContextView : IContextView, IMediatableView
    {
        ITutorialView tutorialView { get; }
        IMediatableView CreateSubView(string prefabId);
        IUIRootView GetUIRootView (UIScreenTypeId type);
        void SetVisibility (bool visible);
    }
}
