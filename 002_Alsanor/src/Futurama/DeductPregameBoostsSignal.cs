/*
 * Parameterless StrangeIoC signal; a dispatch carries no data to listeners.
 */
namespace Alsanor.Futurama {
    using strange.extensions.signal.impl;

    public class DeductPregameBoostsSignal : Signal {}
}
