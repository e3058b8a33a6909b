using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Utils
{
	/// <summary>
	/// A view that draws its sprites from the scene's sprite registry, found when first needed.
	/// </summary>
	public class RegistryView : MonoBehaviour
	{
		private SpriteRegistry _spriteRegistry;

		protected SpriteRegistry spriteRegistry
		{
			get
			{
				if (_spriteRegistry == null)
				{
					_spriteRegistry = FindObjectOfType<SpriteRegistry>();
				}
				return _spriteRegistry;
			}
		}
	}
}
