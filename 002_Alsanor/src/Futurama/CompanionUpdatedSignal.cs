/*
 * Argument-free StrangeIoC signal, known to injectors only by its type.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

    public class CompanionUpdatedSignal: Signal {}
}
