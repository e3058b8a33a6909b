/*
 * A MonoBehaviour with no fields and no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public class LevelSelectorView : MonoBehaviour
    {
    }
}
