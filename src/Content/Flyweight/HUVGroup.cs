using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// One row of HuvGroup: the HUV kinds a stage spawns (the stage's huv_group column). The
	/// race picks one of HUVs at random for each spawn, so an id listed twice comes twice as often.
	/// </summary>
	public class HUVGroup : IFlyweight
	{
		protected List<string> huvIDsTmp = new List<string>();
		protected List<HUV> huvs = new List<HUV>();

		public int Count { get { return huvs.Count; } }
		public IList<HUV> HUVs { get { return huvs.AsReadOnly(); } }

		public static HUVGroupPool POOL { get { return TableLoaderSingle<HUVGroupPool>.Inst; } }

		public HUVGroup()
		{
		}

		public override void Dispose()
		{
			huvs.Clear();
			huvIDsTmp.Clear();
		}

		/// <summary>
		/// Reads huv1, huv2, ... up to the first absent column; an empty cell or "0" is skipped.
		/// </summary>
		public void Load( CSVRow row )
		{
			row.Get( Consts.id,		out id );
			row.Get( Consts.idnum,	out idNum );

			huvIDsTmp.Clear();
			for ( int i = 1; row.IsExist( "huv" + i ); ++i )
			{
				string huvID;
				row.Get( "huv" + i, out huvID );
				if ( false == string.IsNullOrEmpty( huvID ) && "0" != huvID )
				{
					huvIDsTmp.Add( huvID );
				}
			}
		}

		/// <summary>
		/// Resolves the ids in HUVPool; an unknown id is left out.
		/// </summary>
		public void Link()
		{
			huvs.Clear();
			foreach ( string huvID in huvIDsTmp )
			{
				HUV huv = null;
				if ( HUV.POOL.Get( huvID, out huv ) )
				{
					huvs.Add( huv );
				}
			}
			huvIDsTmp.Clear();
		}
	}
}
