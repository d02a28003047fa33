namespace RALNEZO {
	using System;
	using Newtonsoft.Json;
	using UnityEngine;

	/// <summary>
	/// Sky textures are stored by name and read back from the weather assets already loaded
	/// (Raw/Weather/Sky/{name}.tga); "None" or an empty name is no texture.
	/// </summary>
	public class ConverterSkyTexture : JsonConverter {
		public override bool CanConvert(Type objectType) {
			return objectType == typeof(Texture2D);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			Texture2D sky = value as Texture2D;

			writer.WriteStartObject();
			writer.WritePropertyName("name");
			writer.WriteValue(null == sky ? "None" : sky.name);
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			if (reader.TokenType == JsonToken.Null) {
				return null;
			}

			string name = string.Empty;
			while (reader.Read()) {
				if (reader.TokenType == JsonToken.PropertyName) {
					if (reader.Value.ToString().ToLower() == "name") {
						reader.Read();
						name = reader.Value as string;
					}
				}
				else if (reader.TokenType == JsonToken.EndObject) {
					break;
				}
			}

			if (string.IsNullOrEmpty(name) || name == "None") {
				return null;
			}
			return MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<Texture2D>(ABType.Raw_Weather, "Raw/Weather/Sky/" + name + ".tga");
		}
	}
}
