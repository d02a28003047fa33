/*
 * Serializes a Texture2D as a JSON object holding only its name. On reading, the name is resolved
 * back to a texture fetched through the Loader singleton. The name "None" selects a shared
 * placeholder texture instead of a landmark asset.
 */
namespace RALNEZO {
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Utilities;
	using System.Globalization;
    using UnityEngine;

	public struct LandmarkTextureProxy {
		public string name { get; set; }
	}

	public class ConverterLandmarkTexture : JsonConverter {
		public override bool CanConvert(Type objectType) {
			if (objectType == typeof(Texture2D)) {
				return true;
			}
			return false;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			Texture2D landmarkTex;

			if (value is Texture2D) {
				landmarkTex = (Texture2D)value;
			}
			else {
				throw new Exception("Expected Texture2D object value.");
			}

			string landmarkTexName = "None";
			if (null != landmarkTex) {
				landmarkTexName = landmarkTex.name;
			}
			
			writer.WriteStartObject();
			writer.WritePropertyName("name");
			writer.WriteValue(landmarkTexName);
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			if (reader.TokenType == JsonToken.Null) {
				if (!ReflectionUtils.IsNullableType(objectType)) {
					throw new Exception(StringUtils.FormatWith("Cannot convert null value to {0}.", CultureInfo.InvariantCulture, objectType));
				}

				return null;
			}

			LandmarkTextureProxy proxy = new LandmarkTextureProxy();

			while (reader.Read()) {
				if (reader.TokenType == JsonToken.PropertyName) {
					// Only the lowercased "name" key is read. Every other property name is passed
					// over until the object closes.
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

			Texture2D value;
			// A name picks the asset path. "None" loads Raw/Etc/None.png. Any other name, such as
			// "Peak", loads "Raw/Weather/Landmark/Peak.tga" and asserts that it was found. An
			// empty name gets no lookup at all: a new 8x8 texture named "Broken Texture" is
			// returned instead.
			if (proxy.name.Length > 0) {
				if (proxy.name == "None") {
					value = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<Texture2D>(ABType.Raw_Etc, "Raw/Etc/None.png");
				}
				else {
					value = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<Texture2D>(ABType.Raw_Weather, "Raw/Weather/Landmark/" + proxy.name + ".tga");
					Evaluation.ASSERT(null != value);
				}
			}
			else {
				value = new Texture2D(8, 8);
				value.name = "Broken Texture";
			}
			return value;
		}
	}
}
