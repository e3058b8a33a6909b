/*
 * Serializable pair that links a string id to a Unity Sprite.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    [System.Serializable]
    public struct ItemTypeMap
    {
        public string id;
        public Sprite sprite;
    }
}
