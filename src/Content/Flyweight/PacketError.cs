/*
 * A packet error entry whose description is its ID text; GetInstant builds an unpooled placeholder
 * with a fixed description for codes the table lacks.
 */
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class PacketError : IFlyweight
	{
		protected string desc;

		public string Desc				{ get { return desc; } }

		public static PacketError GetInstant( int num )
		{
			return new PacketError()
			{
				desc = "UnknownPacketError", idNum = num
			};
		}

		#region IFlyweight
		public override void Dispose()
		{
		}

		public static PacketErrorPool POOL	{ get { return TableLoaderSingle<PacketErrorPool>.Inst; } }

		#endregion IFlyweight
		#region Load & Link

		public void Load( CSVRow row )
		{
			row.Get( "id",				out id );
			row.Get( "idnum",			out idNum );
			// The ID string doubles as the description.
			desc = id;
		}

		public void Link()
		{}

		#endregion Load & Link
	}
}
