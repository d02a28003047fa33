using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// One row of a stage table (StageList, EventStageList): what a race on that stage is built
	/// from. Load keeps the ids of other tables' rows; Link resolves them once every pool has
	/// loaded.
	/// </summary>
	public abstract class IStage : IFlyweight
	{
		protected bool isEvent;

		protected string name;
		protected string desc;
		protected bool support;
		protected int stamina;
		protected int difficulty;

		protected string trafficSpawn;
		protected string objectSpawn;
		protected string coinBoxSpawn;
		protected int checkPointDist;
		protected int fuelChargeMinSec;
		protected int fuelChargeMaxSec;

		protected Track trackFly;
		protected Quest questFly;
		protected HUVGroup huvGroupFly;
		protected IStage reqStageFly;
		protected List<string> landmarks = new List<string>();
		protected List<BuildingGroup> buildingGroups = new List<BuildingGroup>();

		// Ids read by Load, resolved by Link. The derived stage resolves reqStageTmp in its own
		// pool after base.Link, then calls ClearTempVars.
		protected string reqStageTmp;
		protected string trackTmp;
		protected string questTmp;
		protected string huvGroupTmp;
		protected string landmarkTmp;
		protected string buildingGroupTmp;

		public string Name { get { return name; } }
		public string Desc { get { return desc; } }
		public bool Support { get { return support; } }
		public int Stamina { get { return stamina; } }
		public int Difficulty { get { return difficulty; } }
		public string TrafficSpawn { get { return trafficSpawn; } }
		public string ObjectSpawn { get { return objectSpawn; } }
		public string CoinBoxSpawn { get { return coinBoxSpawn; } }
		public int CheckPointDist { get { return checkPointDist; } }
		public int FuelChargeMinSec { get { return fuelChargeMinSec; } }
		public int FuelChargeMaxSec { get { return fuelChargeMaxSec; } }
		public Track TrackFly { get { return trackFly; } }
		public Quest QuestFly { get { return questFly; } }
		public HUVGroup HuvGroupFly { get { return huvGroupFly; } }
		/// <summary>
		/// The stage that must be cleared first; null when none.
		/// </summary>
		public IStage ReqStageFly { get { return reqStageFly; } }
		/// <summary>
		/// Landmark prefab names (Prefab/Landmark/...); empty when none.
		/// </summary>
		public IList<string> Landmarks { get { return landmarks.AsReadOnly(); } }
		public IList<BuildingGroup> BuildingGroups { get { return buildingGroups.AsReadOnly(); } }

		protected IStage()
		{
		}

		public override void Dispose()
		{
			landmarks.Clear();
			buildingGroups.Clear();
			trackFly = null;
			questFly = null;
			huvGroupFly = null;
			reqStageFly = null;
		}

		#region Load & Link

		/// <summary>
		/// landmark and building_group hold several ids separated by ';'. An empty cell or "0"
		/// means none, for every id column.
		/// </summary>
		public virtual void Load( CSVRow row )
		{
			row.Get( Consts.id,					out id );
			row.Get( Consts.idnum,				out idNum );
			row.Get( Consts.name,				out name );
			row.Get( Consts.desc,				out desc );
			row.Get( Consts.support,			out support );
			row.Get( Consts.stamina,			out stamina );
			row.Get( Consts.difficulty,			out difficulty );

			row.Get( Consts.track_id,			out trackTmp );
			row.Get( Consts.quest_id,			out questTmp );
			row.Get( Consts.huv_group,			out huvGroupTmp );
			row.Get( Consts.req_clear_id,		out reqStageTmp );
			row.Get( Consts.landmark,			out landmarkTmp );
			row.Get( Consts.building_group,		out buildingGroupTmp );

			row.Get( Consts.trafficSpawn,		out trafficSpawn );
			row.Get( Consts.objectSpawn,		out objectSpawn );
			row.Get( Consts.coinBoxSpawn,		out coinBoxSpawn );
			row.Get( Consts.checkPointDist,		out checkPointDist );
			row.Get( Consts.charge_min_time,	out fuelChargeMinSec );
			row.Get( Consts.charge_max_time,	out fuelChargeMaxSec );
		}

		/// <summary>
		/// Resolves track, quest, HUV group and building groups, splits the landmarks and
		/// localizes name and desc. The required stage is left to the derived stage.
		/// </summary>
		public virtual void Link()
		{
			trackFly = null;
			if ( false == IsNone( trackTmp ) )
			{
				Track.POOL.Get( trackTmp, out trackFly );
			}

			questFly = null;
			if ( false == IsNone( questTmp ) )
			{
				Quest.POOL.Get( questTmp, out questFly );
			}

			huvGroupFly = null;
			if ( false == IsNone( huvGroupTmp ) )
			{
				HUVGroup.POOL.Get( huvGroupTmp, out huvGroupFly );
			}

			landmarks.Clear();
			landmarks.AddRange( SplitIDs( landmarkTmp ) );

			buildingGroups.Clear();
			foreach ( string groupID in SplitIDs( buildingGroupTmp ) )
			{
				BuildingGroup group = null;
				if ( BuildingGroup.POOL.Get( groupID, out group ) )
				{
					buildingGroups.Add( group );
				}
			}

			if ( false == string.IsNullOrEmpty( name ) )
			{
				Localize.Set( ref name );
			}
			if ( false == string.IsNullOrEmpty( desc ) )
			{
				Localize.Set( ref desc );
			}
		}

		/// <summary>
		/// Drops the ids kept between Load and Link.
		/// </summary>
		protected void ClearTempVars()
		{
			reqStageTmp = null;
			trackTmp = null;
			questTmp = null;
			huvGroupTmp = null;
			landmarkTmp = null;
			buildingGroupTmp = null;
		}

		#endregion Load & Link

		protected static bool IsNone( string idCell )
		{
			return string.IsNullOrEmpty( idCell ) || "0" == idCell.Trim();
		}

		protected static List<string> SplitIDs( string cell )
		{
			List<string> ids = new List<string>();
			if ( IsNone( cell ) )
			{
				return ids;
			}

			foreach ( string part in cell.Split( ';' ) )
			{
				string trimmed = part.Trim();
				if ( false == IsNone( trimmed ) )
				{
					ids.Add( trimmed );
				}
			}
			return ids;
		}
	}
}
