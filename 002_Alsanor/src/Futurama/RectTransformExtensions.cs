using UnityEngine;

namespace Alsanor.Futurama
{
	public static class RectTransformExtensions
	{
		/// <summary>
		/// Stretches the rect over its whole parent: anchors at the parent's corners and no offsets.
		/// </summary>
		public static void SetToStreched(this RectTransform rectTransform)
		{
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = new Vector2(1f, 1f);
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.offsetMax = Vector2.zero;
		}
	}
}
