/*
 * Option definitions from the Option table, each with a name, a description format string and an
 * ability type parsed from text at load. The nested Value struct parses an "id:value" string and
 * looks the ID up in OptionPool. It formats the option's description with the number, and it turns
 * the pair into a Status that fills the speed, accel, crash or boost fields. Types other than
 * those four and AllStat give a cleared Status.
 */
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class Option : IFlyweight
	{
		protected string					name;
		protected Ability.Type				type;
		protected bool						support;
		protected string					desc;


		// non serialized
		protected Status					stat;
		/// <summary>
		/// Raw type text from the row, kept for ParseType.
		/// </summary>
		private string						typeTmp = string.Empty;

		public string Name				{ get { return name; } }
		public Ability.Type Type		{ get { return type; } }
		public bool Support				{ get { return support; } }
		public string Desc				{ get { return desc; } }

		public Status Stat { get { return stat; } }

		#region IFlyweight

		public override void Dispose()
		{
		}

		public static OptionPool POOL	{ get { return TableLoaderSingle<OptionPool>.Inst; } }

		#endregion IFlyweight

		#region Struct Value
		/// <summary>
		/// An option reference plus an amount, built from text such as "speed_up:15"; empty or "0"
		/// text gives no option and a value of 0.
		/// </summary>
		public struct Value
		{
			public Value( string format )
			{
				this.optionFly = null;
				this.value = 0;
				string trimmed = format.Trim();

				// Empty or "0" input stops here, leaving optionFly null, so ToString returns an
				// empty string and Stat returns a cleared Status.
				if ( 0 == trimmed.Length || "0" == trimmed )
				{
					return;
				}

				string[] splited = trimmed.Split( ':' );
				Evaluation.ASSERT( 2 == splited.Length, "[DC] invalid option foramt [" + trimmed + "]" );
				string id = splited[0].Trim();

				// Needs OptionPool loaded; a missing ID asserts and leaves optionFly null, while
				// the value is still parsed.
				POOL.Get( id, out optionFly );

				// Example: " speed_up : 15 " trims to "speed_up : 15", splits on ':' into
				// "speed_up " and " 15", and yields the ID "speed_up" and the value 15.
				this.value = int.Parse( splited[1].Trim() );
			}

			public Option	optionFly;
			public int		value;

			public override string ToString()
			{
				if ( null == optionFly )
				{
					return string.Empty;
				}

				// desc is a format string whose {0} receives the value; for example, "+{0} speed"
				// with 15 gives "+15 speed".
				return string.Format( optionFly.desc, this.value ); 
			}

			public Status Stat
			{
				get
				{
					// A new Status is cleared first, so only the field set below carries the
					// value.
					Status stat = new Status();
					stat.Clear();

					if ( null == optionFly )
					{
						return stat;
					}

					Ability.Type type = optionFly.Type;
					switch( type )
					{
						case Ability.Type.Speed:
						{
							stat.speedAbstract		= this.value;
						}
						break;
						case Ability.Type.Accel:
						{
							stat.accelAbstract		= this.value;
						}
						break;
						case Ability.Type.Crash:
						{
							stat.crashAbstract		= this.value;
						}
						break;
						case Ability.Type.Boost:
						{
							stat.boostAbstract		= this.value;
						}
						break;
						// AllStat writes the same value into all four stats.
						case Ability.Type.AllStat:
						{
							stat.speedAbstract	= this.value;
							stat.accelAbstract	= this.value;
							stat.crashAbstract	= this.value;
							stat.boostAbstract	= this.value;
						}
						break;
					}

					return stat;
				}
			}
		}
		#endregion Struct Value

		#region Load & Link

		public void Load( CSVRow row )
		{
			row.Get( "id",				out id );
			row.Get( "idnum",			out idNum );
			row.Get( "name",			out name );
			row.Get( "type",			out typeTmp );
			row.Get( "support",			out support );
			row.Get( "desc",			out desc );

			ParseType();
		}

		/// <summary>
		/// Parse Done.
		/// </summary>
		public void ParseType()
		{
			// Matching is case-sensitive because ignoreCase is false, so table text must match
			// these spellings exactly, including "boosterFull".
			if ( 0 == string.Compare( typeTmp, "speed", false ) )
			{
				type = Ability.Type.Speed;
			}
			else if ( 0 == string.Compare( typeTmp, "accel", false ) )
			{
				type = Ability.Type.Accel;
			}
			else if ( 0 == string.Compare( typeTmp, "crash", false ) )
			{
				type = Ability.Type.Crash;
			}
			else if ( 0 == string.Compare( typeTmp, "boost", false ) )
			{
				type = Ability.Type.Boost;
			}
			else if ( 0 == string.Compare( typeTmp, "all stat", false ) )
			{
				type = Ability.Type.AllStat;
			}
			else if ( 0 == string.Compare( typeTmp, "maxspeed", false ) )
			{
				// "maxspeed" is an alias that also yields Speed.
				type = Ability.Type.Speed;
			}
			else if ( 0 == string.Compare( typeTmp, "mitoup", false ) )
			{
				type = Ability.Type.MitoAmp;
			}
			else if ( 0 == string.Compare( typeTmp, "scoreup", false ) )
			{
				type = Ability.Type.ScoreAmp;
			}
			else if ( 0 == string.Compare( typeTmp, "comboup", false ) )
			{
				type = Ability.Type.ComboAmp;
			}
			else if ( 0 == string.Compare( typeTmp, "endfuel", false ) )
			{
				type = Ability.Type.EmergencyFuel;
			}
			else if ( 0 == string.Compare( typeTmp, "turbo", false ) )
			{
				type = Ability.Type.TurboOnImpact;
			}
			else if ( 0 == string.Compare( typeTmp, "startfuel", false ) )
			{
				type = Ability.Type.QualityFuel;
			}
			else if ( 0 == string.Compare( typeTmp, "boosterFull", false ) )
			{
				type = Ability.Type.BoosterFull;
			}
			else if ( 0 == string.Compare( typeTmp, "boostercharge", false ) )
			{
				type = Ability.Type.BoosterCharge;
			}
			else if ( 0 == string.Compare( typeTmp, "unbeatable", false ) )
			{
				type = Ability.Type.SkidRush;
			}
			else if ( 0 == string.Compare( typeTmp, "magnet", false ) )
			{
				type = Ability.Type.Magnetic;
			}
			else if ( 0 == string.Compare( typeTmp, "shield", false ) )
			{
				type = Ability.Type.Shield;
			}
			else
			{
				// An unknown name only logs; type keeps its previous value, which is the enum
				// default on a fresh Option.
				Dev.Log.Error( "[DC] Unknown option type : " + typeTmp );
			}
		}
				
		public void Link()
		{
		}
			
		#endregion Load & Link
	}
}
