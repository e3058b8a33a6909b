/*
 * StrangeIoC signal that carries an Entity, a string, an int and an InitItemOptionsVO.
 */
using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class InitItemSignal : Signal<Entity, string, int, InitItemOptionsVO>
    {
    }
}
