/*
 * Transform helpers that destroy or toggle every child and return the same transform for chaining.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public static class TransformExtensions
	{
		public static Transform RemoveAllChildren(this Transform transform)
		{
			int count = transform.childCount;
			for (int i = count - 1; i >= 0; --i)
			{
				// Edit mode needs DestroyImmediate; in play mode Destroy is deferred to the end of
				// the frame, which is why DetachChildren follows, so childCount is zero at once.
				if (Application.isPlaying)
				{
					Object.Destroy(transform.GetChild(i).gameObject);
				}
				else
				{
					Object.DestroyImmediate(transform.GetChild(i).gameObject);
				}
			}

			transform.DetachChildren();

			return transform;
		}

		public static Transform SetChildrenActive(this Transform transform, bool active)
		{
			int count = transform.childCount;
			for (int i = count - 1; i >= 0; --i)
			{
				transform.GetChild(i).gameObject.SetActive(active);
			}

			return transform;
		}
	}
}
