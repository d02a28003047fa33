/*
 * A quest definition from the Quest table: name, description, a target value and a quest type
 * parsed from text. Load reads the fields and maps the type name case-insensitively, falling back
 * to None with an error log for unknown text. Link then passes both the name and the description
 * to Localize.Set along with the target value.
 */
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class Quest : IFlyweight
	{
		protected string					name;
		protected Define.Quest				type;
		protected bool						support;
		/// <summary>
		/// The quest's goal amount, exposed as Value and handed to localization.
		/// </summary>
		protected long						valuee;
		protected string					desc;

		public string Name				{ get { return name; } }
		public Define.Quest Type		{ get { return type; } }
		public bool Support				{ get { return support; } }
		public long Value				{ get { return valuee; } }
		public string Desc				{ get { return desc; } }

		#region IFlyweight
		public override void Dispose()
		{
		}

		public static QuestPool POOL	{ get { return TableLoaderSingle<QuestPool>.Inst; } }

		#endregion IFlyweight
		#region Load & Link

		public void Load( CSVRow row )
		{
			row.Get( "id",				out id );
			row.Get( "idnum",			out idNum );
			row.Get( "name",			out name );
			string typeStr;
			row.Get( "type",			out typeStr );
			row.Get( "support",			out support );
			row.Get( "value",			out valuee );
			row.Get( "desc",			out desc );

			// ignoreCase is true, so "KillHUV" and "killhuv" both match.
			if ( 0 == string.Compare( typeStr, "killhuv", true ) )
			{
				type = Define.Quest.KillHUV;
			}
			else if ( 0 == string.Compare( typeStr, "distance", true ) )
			{
				type = Define.Quest.Distance;
			}
			else if ( 0 == string.Compare( typeStr, "score", true ) )
			{
				type = Define.Quest.Score;
			}
			else if ( 0 == string.Compare( typeStr, "combo", true ) )
			{
				type = Define.Quest.Combo;
			}
			else
			{
				// None marks a row whose type could not be read.
				type = Define.Quest.None;
				Dev.Log.Error( "[DC] Unknown quest type : " + typeStr );
			}
		}
				
		public void Link()
		{
			Localize.Set( ref this.name, this.valuee );
			Localize.Set( ref this.desc, this.valuee );
		}
			
		#endregion Load & Link
	}
}
