/*
 * Caches images as sprites packed into a 1024x1024 RGB atlas, with each image's bytes also kept as
 * a file under the large storage path. AddImage hashes the bytes, and only when the id is new or
 * its hash has changed does it write pixels into the atlas through CopyToAtlas and rewrite the
 * file. GetImage serves from memory and otherwise reloads the file into the atlas. Slots are
 * placed left to right in rows. A row break jumps above the tallest placed sprite, and a full
 * atlas starts a fresh texture.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Pairs an atlas sprite with the hash of the bytes it was built from, so AddImage can skip
	/// unchanged data.
	/// </summary>
	public class CachedImage
	{
		public Sprite sprite;
		public int hash;
	}

	public class ImageCachingService : MonoBehaviour, IImageCachingService
	{
		private const int ATLAS_WIDTH = 1024;
		private const int ATLAS_HEIGHT = 1024;

	    public Sprite _fallbackSprite;

	    private Dictionary<string, CachedImage> _images = new Dictionary<string, CachedImage>();

	    private string _dataPath;

	    private Texture2D _texture;
	    /// <summary>
	    /// Next free position: x moves right with each image, and y changes only on a row break.
	    /// </summary>
	    private float _xoffset;
	    private float _yoffset;


		private static readonly Vector2 defaultPivot = new Vector2(0.5f, 0.5f);


	    public void Awake()
	    {
			ThreadSafe.Unity3D.Init();
			_dataPath = StoragePaths.LargeStoragePath + "/images/";

			if(!Directory.Exists(_dataPath))
				Directory.CreateDirectory(_dataPath);
			
	        CreateTexture();
	    }

	    private void CreateTexture()
	    {
			_texture = new Texture2D(ATLAS_WIDTH, ATLAS_HEIGHT, TextureFormat.RGB24, false);
			_xoffset = 0;
			_yoffset = 0;
	    }

		public void AddImage(string id, byte[] data)
	    {
			// Identical bytes for a known id stop here, with no atlas or disk work.
			var hash = ComputeHash(data);
			CachedImage image;
			_images.TryGetValue(id, out image);

			if (image == null || image.hash != hash)
			{
				CopyToAtlas(id, data, image, hash);
				string filename = GetFilename(id);
		        File.WriteAllBytes(filename, data);
		    }
	    }

		private CachedImage CopyToAtlas(string id, byte[] data, CachedImage image, int hash)
		{
			var texture = new Texture2D(4, 4); // data does not matter, data is set in texture.LoadImage for pngs and jpgs
			texture.LoadImage(data);

			// A new slot is allocated for an unknown id or a size change; an image of the same
			// size reuses the existing rect.
			if (image == null || (int)image.sprite.rect.width != texture.width || (int)image.sprite.rect.height != texture.height)
		    {
				// could not fit image to current line, create new one
				if (_xoffset + texture.width > _texture.width)
				{
					// Row break: the new row starts at the highest top edge of all cached sprites.
					// For example, an x offset of 900 plus a 200-wide image exceeds 1024, so x
					// resets to 0.
					foreach (var value in _images.Values)
					{
						var h = value.sprite.rect.y + value.sprite.rect.height;
						if (h > _yoffset)
						{
							_yoffset = h;
						}
					}
					_xoffset = 0;
				}
				// could not fit image to atlas, create new one
				if (_yoffset + texture.height > _texture.height)
				{
					CreateTexture();
				}

				var rect = new Rect(_xoffset, _yoffset, texture.width, texture.height);
				var sprite = Sprite.Create(_texture, rect, defaultPivot);

				_xoffset += texture.width;
				_images[id] = image = new CachedImage
				{
					sprite = sprite,
					hash = hash
				};
		    }

			// When an id already has a slot of the same size, the new pixels are written into the
			// old rect; an image of a different size gets a new slot above.
			image.hash = hash;
			// copy pixels
			var pixels = texture.GetPixels();
			var bounds = image.sprite.rect;
			_texture.SetPixels((int)bounds.x, (int)bounds.y, (int)bounds.width, (int)bounds.height, pixels);
			// Apply uploads the changed atlas pixels; the temporary decode texture is then
			// destroyed.
			_texture.Apply();
			Destroy(texture);

		    return image;
		}

	    public Sprite GetImage(string id)
	    {
			CachedImage image;
			if (!_images.TryGetValue(id, out image))
			{
				var filename = GetFilename(id);
				if (File.Exists(filename))
				{
                    var data = File.ReadAllBytes(filename);
					var hash = ComputeHash(data);
					image = CopyToAtlas(id, data, null, hash);
				}
		    }

			// Returns null when the id is neither cached nor on disk; GetFallbackPicture supplies
			// the substitute.
			return image == null ? null : image.sprite;
		}

		public Sprite GetFallbackPicture()
		{
			return _fallbackSprite;
		}

        public bool HasImage(string id)
        {
            // Also true for images that exist only on disk, which GetImage loads on demand.
            return _images.ContainsKey(id) || File.Exists(GetFilename(id));
        }

        private string GetFilename(string id)
        {
            return string.Format("{0}{1}.png", _dataPath, id);
        }

		public static int ComputeHash(byte[] data)
		{
			// FNV-1a, 32-bit, 24 bit prime, non folded
			int hash = unchecked((int) 2166136261);
			for (int i = 0; i < data.Length; ++i)
			{

				hash = unchecked((hash ^ data[i]) * 16777619);
			}

			// Extra shift-add and xor rounds mix the FNV result further before it is returned.
			hash = unchecked(hash + (hash << 13));
			hash = unchecked(hash ^ (hash >> 7));
			hash = unchecked(hash + (hash << 3));
			hash = unchecked(hash ^ (hash >> 17));
			hash = unchecked(hash + (hash << 5));
			return hash;
		}


	    public void Clear()
	    {
			// Files on disk are kept, so later GetImage calls rebuild entries from them.
			_images.Clear();
			CreateTexture();
	    }


	}
}
