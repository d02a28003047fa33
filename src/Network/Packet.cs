/*
 * Pairs a numeric packet type with its JSON body.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;

namespace RALNEZO.Network
{
	public class Packet
	{
		public int type;
		public JObject json;

		public Packet(int n, JObject newJson)
		{
			type = n;
			json = newJson;
		}
	}
}
