using System;

namespace Alsanor.Foundation.Json.Mutable
{
	/// <summary>
	/// Changes to a JSON object tree: adding members (any value, written into nodes the way
	/// JSON.Serialize writes it) and removing them.
	/// </summary>
	public static class MutableJSONNode
	{
		/// <summary>
		/// Sets key on the object node to value, replacing any value already there. A JSONNode is
		/// stored as it is; null is stored as a JSON null; anything else (numbers, strings, bools,
		/// lists, dictionaries, objects) is turned into nodes. Throws when node is no object.
		/// </summary>
		public static void Add(this JSONNode node, string key, object value)
		{
			JSONObject obj = AsObject(node);
			JSONNode child = value as JSONNode;
			obj[key] = child ?? (value == null ? null : JSON.Deserialize(JSON.Serialize(value)));
		}

		/// <summary>
		/// Removes key from the object node; false when it was not there.
		/// </summary>
		public static bool Remove(this JSONNode node, string key)
		{
			return AsObject(node).RemoveMember(key);
		}

		private static JSONObject AsObject(JSONNode node)
		{
			JSONObject obj = node as JSONObject;
			if (obj == null)
			{
				throw new InvalidOperationException("JSON : members can only be added to or removed from an object");
			}

			return obj;
		}
	}
}
