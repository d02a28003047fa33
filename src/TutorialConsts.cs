/*
 * Holds the tutorial content keys as string constants numbered 001 to 067 without gaps, each value
 * identical to its constant name. The three-digit zero padding keeps every key the same length and
 * in order when sorted as text. The class derives from MonoBehaviour, but because the members are
 * const they are read through the type with no instance.
 */
using UnityEngine;

namespace RALNEZO
{
	public class TutorialConsts : MonoBehaviour
	{
		public const string	S_tutorial_contents_001	=	"S_tutorial_contents_001";
		public const string	S_tutorial_contents_002	=	"S_tutorial_contents_002";
		public const string	S_tutorial_contents_003	=	"S_tutorial_contents_003";
		public const string	S_tutorial_contents_004	=	"S_tutorial_contents_004";
		public const string	S_tutorial_contents_005	=	"S_tutorial_contents_005";
		public const string	S_tutorial_contents_006	=	"S_tutorial_contents_006";
		public const string	S_tutorial_contents_007	=	"S_tutorial_contents_007";
		public const string	S_tutorial_contents_008	=	"S_tutorial_contents_008";
		public const string	S_tutorial_contents_009	=	"S_tutorial_contents_009";
		public const string	S_tutorial_contents_010	=	"S_tutorial_contents_010";
		public const string	S_tutorial_contents_011	=	"S_tutorial_contents_011";
		public const string	S_tutorial_contents_012	=	"S_tutorial_contents_012";
		public const string	S_tutorial_contents_013	=	"S_tutorial_contents_013";
		public const string	S_tutorial_contents_014	=	"S_tutorial_contents_014";
		public const string	S_tutorial_contents_015	=	"S_tutorial_contents_015";
		public const string	S_tutorial_contents_016	=	"S_tutorial_contents_016";
		public const string	S_tutorial_contents_017	=	"S_tutorial_contents_017";
		public const string	S_tutorial_contents_018	=	"S_tutorial_contents_018";
		public const string	S_tutorial_contents_019	=	"S_tutorial_contents_019";
		public const string	S_tutorial_contents_020	=	"S_tutorial_contents_020";
		public const string	S_tutorial_contents_021	=	"S_tutorial_contents_021";
		public const string	S_tutorial_contents_022	=	"S_tutorial_contents_022";
		public const string	S_tutorial_contents_023	=	"S_tutorial_contents_023";
		public const string	S_tutorial_contents_024	=	"S_tutorial_contents_024";
		public const string	S_tutorial_contents_025	=	"S_tutorial_contents_025";
		public const string	S_tutorial_contents_026	=	"S_tutorial_contents_026";
		public const string	S_tutorial_contents_027	=	"S_tutorial_contents_027";
		public const string	S_tutorial_contents_028	=	"S_tutorial_contents_028";
		public const string	S_tutorial_contents_029	=	"S_tutorial_contents_029";
		public const string	S_tutorial_contents_030	=	"S_tutorial_contents_030";
		public const string	S_tutorial_contents_031	=	"S_tutorial_contents_031";
		public const string	S_tutorial_contents_032	=	"S_tutorial_contents_032";
		public const string	S_tutorial_contents_033	=	"S_tutorial_contents_033";
		public const string	S_tutorial_contents_034	=	"S_tutorial_contents_034";
		public const string	S_tutorial_contents_035	=	"S_tutorial_contents_035";
		public const string	S_tutorial_contents_036	=	"S_tutorial_contents_036";
		public const string	S_tutorial_contents_037	=	"S_tutorial_contents_037";
		public const string	S_tutorial_contents_038	=	"S_tutorial_contents_038";
		public const string	S_tutorial_contents_039	=	"S_tutorial_contents_039";
		public const string	S_tutorial_contents_040	=	"S_tutorial_contents_040";
		public const string	S_tutorial_contents_041	=	"S_tutorial_contents_041";
		public const string	S_tutorial_contents_042	=	"S_tutorial_contents_042";
		public const string	S_tutorial_contents_043	=	"S_tutorial_contents_043";
		public const string	S_tutorial_contents_044	=	"S_tutorial_contents_044";
		public const string	S_tutorial_contents_045	=	"S_tutorial_contents_045";
		public const string	S_tutorial_contents_046	=	"S_tutorial_contents_046";
		public const string	S_tutorial_contents_047	=	"S_tutorial_contents_047";
		public const string	S_tutorial_contents_048	=	"S_tutorial_contents_048";
		public const string	S_tutorial_contents_049	=	"S_tutorial_contents_049";
		public const string	S_tutorial_contents_050	=	"S_tutorial_contents_050";
		public const string	S_tutorial_contents_051	=	"S_tutorial_contents_051";
		public const string	S_tutorial_contents_052	=	"S_tutorial_contents_052";
		public const string	S_tutorial_contents_053	=	"S_tutorial_contents_053";
		public const string	S_tutorial_contents_054	=	"S_tutorial_contents_054";
		public const string	S_tutorial_contents_055	=	"S_tutorial_contents_055";
		public const string	S_tutorial_contents_056	=	"S_tutorial_contents_056";
		public const string	S_tutorial_contents_057	=	"S_tutorial_contents_057";
		public const string	S_tutorial_contents_058	=	"S_tutorial_contents_058";
		public const string	S_tutorial_contents_059	=	"S_tutorial_contents_059";
		public const string	S_tutorial_contents_060	=	"S_tutorial_contents_060";
		public const string	S_tutorial_contents_061	=	"S_tutorial_contents_061";
		public const string	S_tutorial_contents_062	=	"S_tutorial_contents_062";
		public const string	S_tutorial_contents_063	=	"S_tutorial_contents_063";
		public const string	S_tutorial_contents_064	=	"S_tutorial_contents_064";
		public const string	S_tutorial_contents_065	=	"S_tutorial_contents_065";
		public const string	S_tutorial_contents_066	=	"S_tutorial_contents_066";
		/// <summary>
		/// Highest key. The next would be 068, keeping the padding so the value still equals the
		/// name.
		/// </summary>
		public const string	S_tutorial_contents_067	=	"S_tutorial_contents_067";
	}
}
