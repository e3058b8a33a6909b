using System.IO;
using Alsanor.Foundation.Json.internals;
using Newtonsoft.Json;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// Reads JSON text into JSONNode trees or typed objects, and writes trees and objects back as
	/// text. Objects are written with their public fields and properties, less those marked
	/// [JsonIgnore]; lists, dictionaries, enums and nested objects are followed, and a JSONNode
	/// anywhere inside is written as the JSON it holds.
	/// </summary>
	public static class JSON
	{
		private static readonly JSONFactory _factory = new JSONFactory();

		private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
		{
			ContractResolver = new JsonIgnoreContractResolver(),
			Converters = { new JSONNodeConverter() },
			DateParseHandling = DateParseHandling.None,
			FloatParseHandling = FloatParseHandling.Double
		};

		public static JSONFactory Factory
		{
			get { return _factory; }
		}

		/// <summary>
		/// Parses text into a tree: JSONObject, JSONArray or a plain JSONNode for a single value.
		/// Throws on malformed text; gives null for empty text.
		/// </summary>
		public static JSONNode Deserialize(string text)
		{
			return Deserialize<JSONNode>(text);
		}

		/// <summary>
		/// Parses text into a new T, filling its public fields and properties by name.
		/// </summary>
		public static T Deserialize<T>(string text)
		{
			return JsonConvert.DeserializeObject<T>(text, _settings);
		}

		/// <summary>
		/// Writes value as JSON text: on one line, or when pretty on one line per member with
		/// indentation chars of indentChar per level.
		/// </summary>
		public static string Serialize(object value, bool pretty = false, int indentation = 2, char indentChar = ' ')
		{
			StringWriter text = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
			using (JsonTextWriter writer = new JsonTextWriter(text))
			{
				writer.Formatting = pretty ? Formatting.Indented : Formatting.None;
				writer.Indentation = indentation;
				writer.IndentChar = indentChar;
				JsonSerializer.Create(_settings).Serialize(writer, value);
			}

			return text.ToString();
		}
	}
}
