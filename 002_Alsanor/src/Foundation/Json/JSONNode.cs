using System;
using System.Globalization;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// A node of a parsed JSON document. A plain node holds one value: a string, a number (long or
	/// double), a bool or null; JSONObject and JSONArray hold the others. Every getter takes a
	/// default, returned when the key is missing or its value is of another kind, so a partial
	/// config still loads.
	/// </summary>
	public class JSONNode
	{
		private readonly object _value;

		protected JSONNode()
		{
		}

		/// <summary>
		/// Wraps a string, long, double, bool or null.
		/// </summary>
		internal JSONNode(object value)
		{
			_value = value;
		}

		/// <summary>
		/// The child under key, or null when the key is missing or this node is no object.
		/// </summary>
		public virtual JSONNode this[string key]
		{
			get { return null; }
			set { throw new InvalidOperationException("JSON : not an object, cannot set '" + key + "'"); }
		}

		public virtual bool HasKey(string key)
		{
			return false;
		}

		public JSONNode GetNode(string key, JSONNode defaultValue = null)
		{
			return this[key] ?? defaultValue;
		}

		public string GetString(string key, string defaultValue = null)
		{
			JSONNode node = this[key];
			return node != null ? node.AsString(defaultValue) : defaultValue;
		}

		public int GetInt(string key, int defaultValue = 0)
		{
			JSONNode node = this[key];
			return node != null ? node.AsInt(defaultValue) : defaultValue;
		}

		public long GetLong(string key, long defaultValue = 0)
		{
			JSONNode node = this[key];
			return node != null ? node.AsLong(defaultValue) : defaultValue;
		}

		public float GetFloat(string key, float defaultValue = 0f)
		{
			JSONNode node = this[key];
			return node != null ? node.AsFloat(defaultValue) : defaultValue;
		}

		public bool GetBoolean(string key, bool defaultValue = false)
		{
			JSONNode node = this[key];
			return node != null ? node.AsBoolean(defaultValue) : defaultValue;
		}

		/// <summary>
		/// The array under key; null (or the given default) when it is missing or no array.
		/// </summary>
		public JSONArray GetCollection(string key, JSONArray defaultValue = null)
		{
			JSONNode node = this[key];
			return node != null ? node.AsCollection(defaultValue) : defaultValue;
		}

		/// <summary>
		/// The object under key; null (or the given default) when it is missing or no object.
		/// </summary>
		public JSONObject GetDictionary(string key, JSONObject defaultValue = null)
		{
			JSONNode node = this[key];
			return node != null ? node.AsDictionary(defaultValue) : defaultValue;
		}

		public string AsString(string defaultValue = null)
		{
			string text = _value as string;
			return text ?? defaultValue;
		}

		/// <summary>
		/// A number read as int; a fraction is cut off (2.7 gives 2).
		/// </summary>
		public int AsInt(int defaultValue = 0)
		{
			return IsNumber ? (int) AsLong() : defaultValue;
		}

		public long AsLong(long defaultValue = 0)
		{
			if (_value is long)
			{
				return (long) _value;
			}

			return _value is double ? (long) (double) _value : defaultValue;
		}

		public float AsFloat(float defaultValue = 0f)
		{
			return IsNumber ? (float) Convert.ToDouble(_value, CultureInfo.InvariantCulture) : defaultValue;
		}

		private bool AsBoolean(bool defaultValue = false)
		{
			return _value is bool ? (bool) _value : defaultValue;
		}

		public JSONArray AsCollection(JSONArray defaultValue = null)
		{
			return this as JSONArray ?? defaultValue;
		}

		public JSONObject AsDictionary(JSONObject defaultValue = null)
		{
			return this as JSONObject ?? defaultValue;
		}

		/// <summary>
		/// The string, number or bool held, or null.
		/// </summary>
		internal object Value
		{
			get { return _value; }
		}

		private bool IsNumber
		{
			get { return _value is long || _value is double; }
		}

		/// <summary>
		/// The text of a string node; null for a missing node or a value of another kind.
		/// </summary>
		public static explicit operator string(JSONNode node)
		{
			return node != null ? node.AsString() : null;
		}

		/// <summary>
		/// A string node gives its text unquoted; every other node gives its JSON.
		/// </summary>
		public override string ToString()
		{
			return _value as string ?? JSON.Serialize(this);
		}
	}
}
