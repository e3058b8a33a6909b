/*
 * Asset holding an array of animation clips for views to index into.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class AnimationClipBundle : ScriptableObject
    {
        public AnimationClip[] clips;
    }
}
