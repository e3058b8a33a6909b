/*
 * Returns Unity sprites by id, plus a separate fallback picture.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IImageCachingService
	{
		Sprite GetImage(string id);
		Sprite GetFallbackPicture();
	}
}
