/*
 * On wake, fills the schema pool through Utility.ParsePacketSchema only while the pool is empty,
 * registering each schema under its name and type id.
 */
using UnityEngine;

namespace RALNEZO.Network.PacketSchema
{
	public class Parser : MonoBehaviour
	{
		public void Awake()
		{
			if (Pool.Inst.IsEmpty)
			{
				Utility.ParsePacketSchema(SchemaParserCallback, null);
			}
		}

		private void SchemaParserCallback(string packetName, int packetType, Newtonsoft.Json.Schema.JsonSchema schema)
		{
			Pool.Inst.Register(packetName, packetType, schema);
		}
	}
}
