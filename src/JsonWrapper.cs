using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace RALNEZO
{
	/// <summary>
	/// JSON text to and from objects, as Unity serializes them: the public instance fields of a
	/// class or struct (no properties). An event's trigger is not part of its packet and is left out.
	/// </summary>
	public class JsonWrapper
	{
		class FieldsResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				foreach (FieldInfo field in objectType.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (typeof(IEvent) != field.DeclaringType)
						members.Add(field);
				}
				return members;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldsResolver(),
			// A pooled packet is filled anew: its lists and records are replaced, not appended to.
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};

		public static string Serialize(object obj, bool pretty)
		{
			return JsonConvert.SerializeObject(obj, pretty ? Formatting.Indented : Formatting.None, settings);
		}

		public static T Deserialize<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		/// <summary>
		/// For a value taken out of an earlier result (a JSON token), or JSON text.
		/// </summary>
		public static T Deserialize<T>(object obj)
		{
			string json = obj as string;
			if (null != json)
				return Deserialize<T>(json);

			JsonSerializer serializer = JsonSerializer.Create(settings);
			JToken token = obj as JToken ?? JToken.FromObject(obj, serializer);
			return token.ToObject<T>(serializer);
		}

		/// <summary>
		/// A received packet: an instance from the packet type's pool, reset by Init and filled from
		/// the JSON. Proxy calls it by name, with the type known only at run time.
		/// </summary>
		public static T Deserialize2<T>(string json) where T : IEvent, new()
		{
			T packet = Singleton<SimplePool<T>>.Inst.Create();
			packet.Init();
			JsonConvert.PopulateObject(json, packet, settings);
			return packet;
		}
	}
}
