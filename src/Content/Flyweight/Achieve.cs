/*
 * Holds one achievement row: the pool calls Load for each CSV row to fill the inherited id and
 * idNum plus name, then calls Link, which does nothing here.
 */
namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// One row of the Achieve table.
	/// </summary>
	public class Achieve : IFlyweight
	{
		protected string name;

		public string Name { get { return name; } }

		public static AchievePool POOL { get { return AchievePool.Inst; } }

		public Achieve()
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
		}

		public void Link()
		{
		}
	}
}
