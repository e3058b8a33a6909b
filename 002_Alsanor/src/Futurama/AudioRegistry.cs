using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Finds the audio item for an audio id and character. The extra audio map (the current
	/// world's) replaces the items of the default map for each id and character it holds; a
	/// character without items of its own uses those of CharacterId.Default.
	/// </summary>
	public class AudioRegistry : MonoBehaviour
	{
		public AudioItemV1[] audioMap;

		private readonly Dictionary<KeyValuePair<AudioId, CharacterId>, List<AudioItemV1>> _lookup = new Dictionary<KeyValuePair<AudioId, CharacterId>, List<AudioItemV1>>();

		/// <summary>
		/// Takes effect at the next UpdateLookupDictionary.
		/// </summary>
		public AudioItemV1[] extraAudioMap { get; set; }

		private void Awake()
		{
			UpdateLookupDictionary();
		}

		public void UpdateLookupDictionary()
		{
			_lookup.Clear();
			Add(audioMap);
			var extraKeys = new HashSet<KeyValuePair<AudioId, CharacterId>>();
			if (extraAudioMap != null)
			{
				foreach (var item in extraAudioMap)
				{
					var key = new KeyValuePair<AudioId, CharacterId>(item.audioId, item.characterId);
					if (extraKeys.Add(key))
					{
						_lookup.Remove(key);
					}
				}
			}
			Add(extraAudioMap);
		}

		/// <summary>
		/// The given variation, or a random one when variation is out of range (e.g. -1); null
		/// when there is none.
		/// </summary>
		public AudioItemV1 GetEventAudioItem(AudioId audioId, CharacterId characterId, int variation)
		{
			var items = GetItems(audioId, characterId);
			if (items == null)
			{
				return null;
			}
			return items[variation >= 0 && variation < items.Count ? variation : Random.Range(0, items.Count)];
		}

		public int GetVariationCount(AudioId audioId, CharacterId characterId)
		{
			var items = GetItems(audioId, characterId);
			return items != null ? items.Count : 0;
		}

		private List<AudioItemV1> GetItems(AudioId audioId, CharacterId characterId)
		{
			List<AudioItemV1> items;
			if (!_lookup.TryGetValue(new KeyValuePair<AudioId, CharacterId>(audioId, characterId), out items))
			{
				_lookup.TryGetValue(new KeyValuePair<AudioId, CharacterId>(audioId, CharacterId.Default), out items);
			}
			return items;
		}

		private void Add(AudioItemV1[] items)
		{
			if (items == null)
			{
				return;
			}
			foreach (var item in items)
			{
				var key = new KeyValuePair<AudioId, CharacterId>(item.audioId, item.characterId);
				List<AudioItemV1> list;
				if (!_lookup.TryGetValue(key, out list))
				{
					list = _lookup[key] = new List<AudioItemV1>();
				}
				list.Add(item);
			}
		}
	}
}
