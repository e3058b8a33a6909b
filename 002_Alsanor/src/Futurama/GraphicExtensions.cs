using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public static class GraphicExtensions
	{
		/// <summary>
		/// Changes only the alpha of the graphic's colour.
		/// </summary>
		public static void SetAlpha(this Graphic graphic, float alpha)
		{
			var color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}
	}
}
