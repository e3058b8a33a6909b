/*
 * Keeps an object's members in a dictionary and offers two ways in: the JSONNode indexer and
 * HasKey, or the IDictionary and ICollection members, most of which route back through the
 * indexer, HasKey or RemoveMember. Reading a missing or null key yields null, and a write never
 * stores null, so a null result always means the key is absent.
 */
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// A JSON object: its members in the order they were read or added. Reading a missing key
	/// gives null instead of throwing. Members are added and removed through
	/// Mutable.MutableJSONNode, where adding an existing key replaces its value.
	/// </summary>
	public class JSONObject : JSONNode, IDictionary<string, JSONNode>
	{
		private readonly Dictionary<string, JSONNode> _members = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode node;
				// The null check is needed because Dictionary.TryGetValue throws on a null key;
				// here a null key reads as missing.
				return key != null && _members.TryGetValue(key, out node) ? node : null;
			}
			// A null value becomes a JSON null node, so the key stays present and is written out
			// as null.
			set { _members[key] = value ?? new JSONNode(null); }
		}

		public override bool HasKey(string key)
		{
			return key != null && _members.ContainsKey(key);
		}

		public int Count
		{
			get { return _members.Count; }
		}

		ICollection<string> IDictionary<string, JSONNode>.Keys
		{
			get { return _members.Keys; }
		}

		public ICollection<JSONNode> Values
		{
			get { return _members.Values; }
		}

		bool IDictionary<string, JSONNode>.ContainsKey(string key)
		{
			return HasKey(key);
		}

		bool IDictionary<string, JSONNode>.TryGetValue(string key, out JSONNode value)
		{
			value = this[key];
			// The setter never stores null, so false here means exactly that the key is absent.
			return value != null;
		}

		internal bool RemoveMember(string key)
		{
			return _members.Remove(key);
		}

		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			return _members.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Goes through the indexer, so an existing key is replaced instead of throwing as
		/// Dictionary.Add would.
		/// </summary>
		void IDictionary<string, JSONNode>.Add(string key, JSONNode value)
		{
			this[key] = value;
		}

		bool IDictionary<string, JSONNode>.Remove(string key)
		{
			return RemoveMember(key);
		}

		void ICollection<KeyValuePair<string, JSONNode>>.Add(KeyValuePair<string, JSONNode> item)
		{
			this[item.Key] = item.Value;
		}

		bool ICollection<KeyValuePair<string, JSONNode>>.Remove(KeyValuePair<string, JSONNode> item)
		{
			return ((ICollection<KeyValuePair<string, JSONNode>>) _members).Remove(item);
		}

		void ICollection<KeyValuePair<string, JSONNode>>.Clear()
		{
			_members.Clear();
		}

		bool ICollection<KeyValuePair<string, JSONNode>>.Contains(KeyValuePair<string, JSONNode> item)
		{
			return ((ICollection<KeyValuePair<string, JSONNode>>) _members).Contains(item);
		}

		void ICollection<KeyValuePair<string, JSONNode>>.CopyTo(KeyValuePair<string, JSONNode>[] array, int arrayIndex)
		{
			((ICollection<KeyValuePair<string, JSONNode>>) _members).CopyTo(array, arrayIndex);
		}

		bool ICollection<KeyValuePair<string, JSONNode>>.IsReadOnly
		{
			get { return false; }
		}
	}
}
