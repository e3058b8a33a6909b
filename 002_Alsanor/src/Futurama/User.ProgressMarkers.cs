/*
 * Stores marker strings in a dictionary from hard-mode number to list, so the same marker can be
 * set separately in each mode. The Normal methods and the ones without a suffix all go to mode 0.
 * The comic and modal methods build a "comic_" or "modal_" string from the world index and id,
 * then use the same lookup. Update rebuilds the dictionary from saved JSON and Export writes it
 * back.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;

namespace Alsanor.Futurama
{
	public partial class User
	{
		/// <summary>
		/// Named markers of things the player has seen or done, kept per hard mode; hard mode 0 is
		/// the normal game. Saved as {"0": ["marker", ...], "1": [...]}.
		/// </summary>
		public class ProgressMarkers
		{
			private const int NORMAL_MODE = 0;

			private readonly Dictionary<int, List<string>> _markers = new Dictionary<int, List<string>>();

			public bool IsSetInHardMode(int hardMode, string marker)
			{
				List<string> markers;
				// A mode never written to reads as unset, and no empty list is created for it.
				return _markers.TryGetValue(hardMode, out markers) && markers.Contains(marker);
			}

			public void AddToHardMode(int hardMode, string marker)
			{
				List<string> markers;
				if (!_markers.TryGetValue(hardMode, out markers))
				{
					markers = new List<string>();
					_markers[hardMode] = markers;
				}

				// Duplicates are skipped, so each marker appears at most once per mode and a
				// second add changes nothing.
				if (!markers.Contains(marker))
				{
					markers.Add(marker);
				}
			}

			public bool IsSetInNormal(string marker)
			{
				return IsSetInHardMode(NORMAL_MODE, marker);
			}

			public void AddToNormal(string marker)
			{
				AddToHardMode(NORMAL_MODE, marker);
			}

			public void RemoveFromNormal(string marker)
			{
				List<string> markers;
				if (_markers.TryGetValue(NORMAL_MODE, out markers))
				{
					markers.Remove(marker);
				}
			}

			public bool IsSet(string marker)
			{
				return IsSetInNormal(marker);
			}

			public void Add(string marker)
			{
				AddToNormal(marker);
			}

			public bool IsComicSet(int hardMode, int worldIndex, Comic comic)
			{
				return IsSetInHardMode(hardMode, ComicMarker(worldIndex, comic));
			}

			public void AddComic(int hardMode, int worldIndex, Comic comic)
			{
				AddToHardMode(hardMode, ComicMarker(worldIndex, comic));
			}

			public bool IsModalSet(int hardMode, int worldIndex, Modal modal)
			{
				return IsSetInHardMode(hardMode, ModalMarker(worldIndex, modal));
			}

			public void AddModal(int hardMode, int worldIndex, Modal modal)
			{
				AddToHardMode(hardMode, ModalMarker(worldIndex, modal));
			}

			public void Reset()
			{
				_markers.Clear();
			}

			/// <summary>
			/// Reads the saved markers; a plain array (the format before hard modes) counts as the
			/// normal game's markers.
			/// </summary>
			public void Update(JSONNode data)
			{
				// Clearing first means Update replaces every mode, and a null node leaves no
				// markers at all.
				_markers.Clear();
				if (data == null)
				{
					return;
				}

				// A saved plain array such as ["intro","shop"] becomes the mode 0 list, and the
				// object branch below is not reached.
				var oldMarkers = data.AsCollection();
				if (oldMarkers != null)
				{
					_markers[NORMAL_MODE] = ReadList(oldMarkers, node => node.ToString());
					return;
				}

				foreach (var entry in ReadDictionary(data.AsDictionary(), node => ReadList(node.AsCollection(), marker => marker.ToString())))
				{
					int hardMode;
					// The mode keys come back as strings such as "1"; keys that are not integers
					// are dropped.
					if (int.TryParse(entry.Key, out hardMode))
					{
						_markers[hardMode] = entry.Value;
					}
				}
			}

			public JSONNode Export()
			{
				return JSON.Deserialize(JSON.Serialize(_markers));
			}

			private static string ComicMarker(int worldIndex, Comic comic)
			{
				// World 2 and comic id X give "comic_2_X"; ModalMarker follows the same pattern
				// with "modal_".
				return "comic_" + worldIndex + "_" + comic.id;
			}

			private static string ModalMarker(int worldIndex, Modal modal)
			{
				return "modal_" + worldIndex + "_" + modal.id;
			}
		}
	}
}
