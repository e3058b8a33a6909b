/*
 * Per-friend row data for the picker list, including the toggled selection flag.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class MFSViewData
    {
        public int index;
        public string fbID;
        public string name;
        public Sprite portrait;
        public bool selected;
        public int hardMode;
    }
}
