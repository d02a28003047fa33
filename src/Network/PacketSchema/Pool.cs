/*
 * Maps packet type ids to their JSON schemas and to classes looked up by name. It is filled
 * through Register and read with Get and GetType.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RALNEZO.Network.PacketSchema
{
	public class Pool : Singleton <Pool>
	{
		public bool IsEmpty
		{
			get
			{
				return (0 == schemas.Count);
			}
		}

		private Dictionary<int, Newtonsoft.Json.Schema.JsonSchema> schemas = new Dictionary<int, Newtonsoft.Json.Schema.JsonSchema>();
		private Dictionary<int, System.Type> types = new Dictionary<int, System.Type>();
		
		public void Register(string name, int id, Newtonsoft.Json.Schema.JsonSchema schema)
		{
			// Dictionary.Add throws on a repeated id, so registering an id twice fails; Parser
			// only registers while the pool is empty.
			schemas.Add(id, schema);

			// Type.GetType returns null when no RALNEZO class has that name. The null is stored,
			// and PacketAlarm skips such packets.
			System.Type type = System.Type.GetType("RALNEZO." + name);
			types.Add(id, type);
		}

		public Newtonsoft.Json.Schema.JsonSchema Get(int packetType)
		{
			Newtonsoft.Json.Schema.JsonSchema schema = null;
			if ( false == schemas.TryGetValue(packetType, out schema) )
			{
				Evaluation.ASSERT(false, "[DC] cannot find packet-schema \"" + packetType + "\".");
			}
			return schema;
		}

		public System.Type GetType(int packetType)
		{
			System.Type type = null;
			if (false == types.TryGetValue(packetType, out type))
			{
				Evaluation.ASSERT(false, "[DC] cannot find packet-type \"" + packetType + "\".");
			}
			return type;
		}
	}
}
