/*
 * Four quest string constants, each equal to its name, declared as two names followed by two
 * descriptions.
 */
using UnityEngine;

namespace RALNEZO
{
	public class QuestConsts : MonoBehaviour
	{
		public const string cache_huv_name = "cache_huv_name";
		public const string stage_distance_name = "stage_distance_name";
		public const string cache_huv_desc = "cache_huv_desc";
		public const string stage_distance_desc = "stage_distance_desc";
	}
}
