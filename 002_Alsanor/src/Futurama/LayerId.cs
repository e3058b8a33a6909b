/*
 * Names the layers from Fields to ItemIcon, with a Null entry as the last value.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public enum LayerId
    {
        Fields,
        Items,
        Covers,
        Tutorial,
        ItemsSwap,
        ItemIcon,
        Null,
    }
}
