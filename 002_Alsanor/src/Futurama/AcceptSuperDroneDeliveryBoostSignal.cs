/*
 * Payload-free StrangeIoC signal, told apart from other signals only by its type.
 */
namespace Alsanor.Futurama {
    using strange.extensions.signal.impl;

    public class AcceptSuperDroneDeliveryBoostSignal: Signal { }
}
