/*
 * Names the stage keys as compile-time string constants: four difficulties (easy, normal, hard,
 * veryhard) for each of ten regions. Callers reference a checked identifier instead of retyping
 * the text. Each value is identical to its constant name, region and difficulty in lower case
 * joined by an underscore. The class derives from MonoBehaviour, but const members are static, so
 * they are read through the type with no instance.
 */
using UnityEngine;

namespace RALNEZO
{
	public class StageConsts : MonoBehaviour
	{
		// SEOUL
		public const string	seoul_easy		=	"seoul_easy";
		public const string	seoul_normal	=	"seoul_normal";
		public const string	seoul_hard		=	"seoul_hard";
		public const string	seoul_veryhard	=	"seoul_veryhard";
		
		// JAPAN
		public const string	japan_easy		=	"japan_easy";
		public const string	japan_normal	=	"japan_normal";
		public const string	japan_hard		=	"japan_hard";
		public const string	japan_veryhard	=	"japan_veryhard";
		
		// CHINA
		public const string	china_easy		=	"china_easy";
		public const string	china_normal	=	"china_normal";
		public const string	china_hard		=	"china_hard";
		public const string	china_veryhard	=	"china_veryhard";
		
		// TAIWAN
		public const string	taiwan_easy		=	"taiwan_easy";
		public const string	taiwan_normal	=	"taiwan_normal";
		public const string	taiwan_hard		=	"taiwan_hard";
		public const string	taiwan_veryhard	=	"taiwan_veryhard";
		
		// AUSTRALIA
		public const string	australia_easy		=	"australia_easy";
		public const string	australia_normal	=	"australia_normal";
		public const string	australia_hard		=	"australia_hard";
		public const string	australia_veryhard	=	"australia_veryhard";
		
		// EGYPT
		public const string	egypt_easy		=	"egypt_easy";
		public const string	egypt_normal	=	"egypt_normal";
		public const string	egypt_hard		=	"egypt_hard";
		public const string	egypt_veryhard	=	"egypt_veryhard";
		
		// ITALY
		public const string	italy_easy		=	"italy_easy";
		public const string	italy_normal	=	"italy_normal";
		public const string	italy_hard		=	"italy_hard";
		public const string	italy_veryhard	=	"italy_veryhard";
		
		// FRANCE
		public const string	france_easy		=	"france_easy";
		public const string	france_normal	=	"france_normal";
		public const string	france_hard		=	"france_hard";
		public const string	france_veryhard	=	"france_veryhard";
		
		// Brazil
		public const string	brazil_easy		=	"brazil_easy";
		public const string	brazil_normal	=	"brazil_normal";
		public const string	brazil_hard		=	"brazil_hard";
		public const string	brazil_veryhard	=	"brazil_veryhard";
		
		// USA
		public const string	usa_easy		=	"usa_easy";
		public const string	usa_normal		=	"usa_normal";
		public const string	usa_hard		=	"usa_hard";
		/// <summary>
		/// Last entry. A further region would follow the same four-entry pattern so that values
		/// keep matching names.
		/// </summary>
		public const string	usa_veryhard	=	"usa_veryhard";
	}
}
