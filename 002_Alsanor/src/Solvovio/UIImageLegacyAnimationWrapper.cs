using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
	/// <summary>
	/// Lets a legacy Animation drive a UI Image: the animation keys this component's color, and
	/// while enabled the colour is copied to the Image each frame.
	/// </summary>
	[RequireComponent(typeof(Image))]
	public class UIImageLegacyAnimationWrapper : MonoBehaviour
	{
		public Color color = Color.white;

		private Image _image;

		private void Awake()
		{
			_image = GetComponent<Image>();
		}

		private void LateUpdate()
		{
			if (_image != null)
			{
				_image.color = color;
			}
		}
	}
}
