/*
 * Converts Unity Color values to and from JSON objects with r, g, b and a number fields, as a
 * Newtonsoft.Json converter. WriteJson writes the four channels in a fixed order. ReadJson fills a
 * ColorProxy field by field until the object's closing brace, then builds a Color from it.
 */
namespace RALNEZO {
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Utilities;
	using System.Globalization;
	using UnityEngine;

	public struct ColorProxy {
		public float r { get; set; }
		public float g { get; set; }
		public float b { get; set; }
		public float a { get; set; }
	}

	public class ConverterColor : JsonConverter {
		public override bool CanConvert(Type objectType) {
			if (objectType == typeof(Color)) {
				return true;
			}
			return false;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			Color color;

			if (value is Color) {
				color = (Color)value;
			}
			else {
				throw new Exception("Expected Color object value.");
			}

			writer.WriteStartObject();
			writer.WritePropertyName("r");
			writer.WriteValue(color.r);
			writer.WritePropertyName("g");
			writer.WriteValue(color.g);
			writer.WritePropertyName("b");
			writer.WriteValue(color.b);
			writer.WritePropertyName("a");
			writer.WriteValue(color.a);
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			// A JSON null is accepted only when the requested type is nullable. For the plain
			// Color struct that CanConvert matches, this branch throws.
			if (reader.TokenType == JsonToken.Null) {
				if (!ReflectionUtils.IsNullableType(objectType)) {
					throw new Exception(StringUtils.FormatWith("Cannot convert null value to {0}.", CultureInfo.InvariantCulture, objectType));
				}

				return null;
			}

			ColorProxy proxy = new ColorProxy();

			while (reader.Read()) {
				if (reader.TokenType == JsonToken.PropertyName) {
					// Keys are lowercased, so "R" and "r" both set red. Unknown keys are skipped,
					// and reading stops at the first EndObject token.
					string propertyName = reader.Value.ToString().ToLower();
					if (propertyName == "r") {
						reader.Read();
						proxy.r = Convert.ToSingle(reader.Value);
					}
					if (propertyName == "g") {
						reader.Read();
						proxy.g = Convert.ToSingle(reader.Value);
					}
					if (propertyName == "b") {
						reader.Read();
						proxy.b = Convert.ToSingle(reader.Value);
					}
					if (propertyName == "a") {
						reader.Read();
						proxy.a = Convert.ToSingle(reader.Value);
					}
				}
				else if (reader.TokenType == JsonToken.EndObject) {
					break;
				}
			}

			// Channels missing from the JSON keep the proxy default of 0. For example,
			// {"r":1,"g":0.5} becomes Color(1, 0.5, 0, 0), which has zero alpha.
			Color value = new Color(proxy.r, proxy.g, proxy.b, proxy.a);
			return value;
		}
	}
}
