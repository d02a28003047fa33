namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// One row of a nation table (WorldList): a country of the world map that holds stages.
	/// </summary>
	public abstract class INation : IFlyweight
	{
		protected string name;

		public string Name { get { return name; } }

		protected INation()
		{
		}

		public override void Dispose()
		{
		}

		public virtual void Load( CSVRow row )
		{
			row.Get( Consts.id,		out id );
			row.Get( Consts.idnum,	out idNum );
			row.Get( Consts.name,	out name );
		}

		public abstract void Link();
	}
}
