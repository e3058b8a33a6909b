/*
 * Title view that takes a heading and subheading and animates for a given show duration.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IWorldTitleView : IMediatableView
    {
        void SetText(string head, string sub);
        void Animate(float showDuration);
    }
}
