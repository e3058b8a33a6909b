/*
 * StrangeIoC signal that carries a ViewComponent and a string to its listeners.
 */
using strange.extensions.signal.impl;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class AddViewComponentSignal : Signal<ViewComponent,string>
    {}
}
