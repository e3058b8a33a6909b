using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace Alsanor.Foundation.Json.internals
{
	/// <summary>
	/// Reads JSON text into JSONNode trees and writes them back. Integers are kept as long, other
	/// numbers as double, and strings stay strings (dates are not guessed).
	/// </summary>
	internal class JSONNodeConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return typeof(JSONNode).IsAssignableFrom(objectType);
		}

		/// <summary>
		/// A null read where a node is expected gives null; nulls inside a tree stay JSON null
		/// nodes, so their keys are still there.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return reader.TokenType == JsonToken.Null ? null : Read(reader);
		}

		private static JSONNode Read(JsonReader reader)
		{
			while (reader.TokenType == JsonToken.Comment)
			{
				reader.Read();
			}

			switch (reader.TokenType)
			{
				case JsonToken.StartObject:
					JSONObject obj = new JSONObject();
					while (reader.Read() && reader.TokenType != JsonToken.EndObject)
					{
						if (reader.TokenType == JsonToken.PropertyName)
						{
							string key = (string) reader.Value;
							reader.Read();
							obj[key] = Read(reader);
						}
					}

					return obj;
				case JsonToken.StartArray:
					JSONArray array = new JSONArray();
					while (reader.Read() && reader.TokenType != JsonToken.EndArray)
					{
						if (reader.TokenType != JsonToken.Comment)
						{
							array.Add(Read(reader));
						}
					}

					return array;
				case JsonToken.Integer:
					// An integer too big for a long is kept as a double.
					object integer = reader.Value;
					return new JSONNode(integer is long ? integer : double.Parse(Convert.ToString(integer, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
				case JsonToken.Float:
					return new JSONNode(Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
				case JsonToken.String:
				case JsonToken.Boolean:
					return new JSONNode(reader.Value);
				case JsonToken.Null:
				case JsonToken.Undefined:
					return new JSONNode(null);
				default:
					throw new JsonSerializationException("JSON : unexpected token " + reader.TokenType + " at " + reader.Path);
			}
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			JSONObject obj = value as JSONObject;
			JSONArray array = value as JSONArray;
			if (obj != null)
			{
				writer.WriteStartObject();
				foreach (KeyValuePair<string, JSONNode> member in obj)
				{
					writer.WritePropertyName(member.Key);
					WriteJson(writer, member.Value, serializer);
				}

				writer.WriteEndObject();
			}
			else if (array != null)
			{
				writer.WriteStartArray();
				foreach (JSONNode element in array)
				{
					WriteJson(writer, element, serializer);
				}

				writer.WriteEndArray();
			}
			else
			{
				writer.WriteValue(((JSONNode) value).Value);
			}
		}
	}
}
