/*
 * Holds, for one boost, how many selections it needs and the signals for activation, int input and
 * acceptance.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class BoostInfo
    {
        public BoostInfo()
        {

        }

        public int requiredSelections { get; set; }
        public Signal handleActivation { get; set; }
        public Signal<int> handleInput { get; set; }
        public Signal acceptAction { get; set; }
    }
}
