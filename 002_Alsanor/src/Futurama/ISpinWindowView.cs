/*
 * Window contract holding an ad wheel and a diamond wheel, with currentWheel exposed as ISpinView.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ISpinWindowView : IWireableView, IMediatableView
    {
        AdSpinView adView { get; }
        DiamondWheelView diamondView { get; }

        ISpinView currentWheel { get; }

        /// <summary>
        /// Switches between the ad and diamond wheels, optionally animated.
        /// </summary>
        void ToggleActiveWheel(bool animate);

        void ShowDiamondWheel();
    }
}
