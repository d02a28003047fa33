namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// One row of HuvList: a hostile vehicle (HUV) kind. Not the RALNEZO.HUV component, which
	/// drives one such vehicle in the race and keeps this row in its stock.
	/// </summary>
	public class HUV : IFlyweight
	{
		protected string name;
		protected int hp;
		protected long exp;
		protected string model;

		public string Name { get { return name; } }
		/// <summary>
		/// Hit points; a kill also scores HP times GameRecord.Point.onKillHuv.
		/// </summary>
		public int HP { get { return hp; } }
		/// <summary>
		/// Experience the player gets for destroying it.
		/// </summary>
		public long Exp { get { return exp; } }
		/// <summary>
		/// Prefab name under Prefab/Vehicle/.
		/// </summary>
		public string Model { get { return model; } }

		public static HUVPool POOL { get { return TableLoaderSingle<HUVPool>.Inst; } }

		public HUV()
		{
		}

		public override void Dispose()
		{
		}

		public void Load( CSVRow row )
		{
			row.Get( Consts.id,		out id );
			row.Get( Consts.idnum,	out idNum );
			row.Get( Consts.name,	out name );
			row.Get( Consts.hp,		out hp );
			row.Get( Consts.exp,	out exp );
			row.Get( Consts.model,	out model );
		}

		public void Link()
		{
		}
	}
}
