/*
 * Serializes a Material as a JSON object holding only its name. On reading, the name is turned
 * back into a Material fetched through the Loader singleton from the weather material folder.
 * Unlike the landmark texture converter, "None" yields no object at all.
 */
namespace RALNEZO {
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Utilities;
	using System.Globalization;
    using UnityEngine;

	public struct MaterialProxy {
		public string name { get; set; }
	}

	public class ConverterMaterial : JsonConverter {
		public override bool CanConvert(Type objectType) {
			if (objectType == typeof(Material)) {
				return true;
			}
			return false;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			Material material;

			if (value is Material) {
				material = (Material)value;
			}
			else {
				throw new Exception("Expected Material object value.");
			}

			string materialName = "None";
			if (null != material) {
				materialName = material.name;
			}

			writer.WriteStartObject();
			writer.WritePropertyName("name");
			writer.WriteValue(materialName);
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			if (reader.TokenType == JsonToken.Null) {
				if (!ReflectionUtils.IsNullableType(objectType)) {
					throw new Exception(StringUtils.FormatWith("Cannot convert null value to {0}.", CultureInfo.InvariantCulture, objectType));
				}

				return null;
			}

			MaterialProxy proxy = new MaterialProxy();

			while (reader.Read()) {
				if (reader.TokenType == JsonToken.PropertyName) {
					// Property names are lowercased before the comparison, so "Name" also matches.
					string propertyName = reader.Value.ToString().ToLower();
					if (propertyName == "name") {
						reader.Read();
						proxy.name = reader.Value as string;
					}
				}
				else if (reader.TokenType == JsonToken.EndObject) {
					break;
				}
			}

			Material value;
			// Both "None" and an empty name give null. Any other name, such as "Road", is looked
			// up as "Raw/Weather/Material/Road.mat", and the result is returned without an
			// assertion.
			if (proxy.name.Length > 0) {
				if (proxy.name == "None") {
					value = null;
				}
				else {
					value = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<Material>(ABType.Raw_Weather, "Raw/Weather/Material/" + proxy.name + ".mat");
				}
			}
			else {
				value = null;
			}
			return value;
		}
	}
}
