using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// Sticker layouts of the decals, one DecalInfo per car id. Each row of DecalInfo is one
	/// sticker: carId and decalId say where it belongs, the other columns where it sits (read by
	/// DecalInfo.Load). The rows of one car and decal keep their table order.
	/// </summary>
	public class DecalInfoPool : TableLoaderSingle< DecalInfoPool >
	{
		private SortedDictionary< string, DecalInfo > listStr = null;
		// carId -> decalId -> stickers, filled by Load and turned into DecalInfos by Link.
		private Dictionary< string, Dictionary< string, List< DecalInfo.DecalPos > > > rowsTmp = null;

		#region Overrides

		public override int Count { get { return null != listStr ? listStr.Count : 0; } }

		void Awake()
		{
			listStr = new SortedDictionary< string, DecalInfo >();
			rowsTmp = new Dictionary< string, Dictionary< string, List< DecalInfo.DecalPos > > >();
			this.paths.Add( Consts.decalInfoPath );

			DoLoad( this.Load, this.Link, null );
		}

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, DecalInfo > pair in listStr )
				{
					pair.Value.Dispose();
				}

				listStr.Clear();
				listStr = null;
			}
			rowsTmp = null;
		}

		/// <summary>
		/// Yields in car id order; asserts and yields nothing when empty or destroyed.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if ( null == listStr || listStr.Count == 0 )
			{
				Evaluation.ASSERT( false, "[DC] flyweight list is empty." );
				yield break;
			}

			foreach ( KeyValuePair< string, DecalInfo > pair in listStr )
			{
				yield return pair.Value;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// A car without decals is no error: false, with info left null.
		/// </summary>
		public bool Get( string carID, out DecalInfo info )
		{
			info = null;
			if ( null == carID || null == listStr )
			{
				return false;
			}

			return listStr.TryGetValue( carID, out info );
		}

		#endregion Custom Methods

		private void Load( CSVRow row )
		{
			string carID;
			string decalID;
			row.Get( Consts.carId, out carID );
			row.Get( Consts.decalId, out decalID );
			if ( string.IsNullOrEmpty( carID ) || string.IsNullOrEmpty( decalID ) )
			{
				Dev.Log.Warning( "[DC] DecalInfo row without carId or decalId." );
				return;
			}

			DecalInfo sticker = new DecalInfo();
			sticker.Load( row );

			Dictionary< string, List< DecalInfo.DecalPos > > decals;
			if ( false == rowsTmp.TryGetValue( carID, out decals ) )
			{
				decals = new Dictionary< string, List< DecalInfo.DecalPos > >();
				rowsTmp.Add( carID, decals );
			}

			List< DecalInfo.DecalPos > stickers;
			if ( false == decals.TryGetValue( decalID, out stickers ) )
			{
				stickers = new List< DecalInfo.DecalPos >();
				decals.Add( decalID, stickers );
			}
			stickers.Add( sticker.DecalPosInfo );
		}

		private void Link()
		{
			foreach ( KeyValuePair< string, Dictionary< string, List< DecalInfo.DecalPos > > > car in rowsTmp )
			{
				Dictionary< string, DecalInfo.DecalPos[] > list = new Dictionary< string, DecalInfo.DecalPos[] >();
				foreach ( KeyValuePair< string, List< DecalInfo.DecalPos > > decal in car.Value )
				{
					list.Add( decal.Key, decal.Value.ToArray() );
				}

				DecalInfo info = new DecalInfo();
				info.Load( list );
				info.Link();
				listStr[ car.Key ] = info;
			}
			rowsTmp.Clear();
		}
	}
}
