/*
 * Defines nine fixed, opaque colors from byte channels in the range 0 to 255.
 */
namespace Alsanor.Futurama
{
	public class FuturamaColor
	{
		/// <summary>
		/// Builds a Color32 from bytes and converts it to Color, which divides each channel by 255:
		/// RED's 226 becomes about 0.886. Alpha defaults to 255, which gives 1.0, fully opaque.
		/// </summary>
		static UnityEngine.Color GetColor(byte r, byte g, byte b, byte a = 255)
		{
			return new UnityEngine.Color32(r, g, b, a);
		}

		public static readonly UnityEngine.Color RED = GetColor(226, 13, 19);
		public static readonly UnityEngine.Color GREEN = GetColor(4, 195, 0);
		public static readonly UnityEngine.Color BLUE = GetColor(0, 129, 226);
		public static readonly UnityEngine.Color LIGHT_BLUE = GetColor(11, 233, 226);
		public static readonly UnityEngine.Color PINK = GetColor(255, 65, 244);
		public static readonly UnityEngine.Color YELLOW = GetColor(255, 208, 0);
		public static readonly UnityEngine.Color PURPLE = GetColor(148, 22, 255);
		public static readonly UnityEngine.Color ORANGE = GetColor(239, 117, 0);
		public static readonly UnityEngine.Color WHITE = GetColor(255, 255, 255);
	}
}
