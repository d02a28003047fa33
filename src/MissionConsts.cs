/*
 * Lists mission text identifiers as string constants on a MonoBehaviour, each value identical to
 * its name. Every key containing name has a matching key with desc in its place and the same stem.
 * Most pairs sit on adjacent lines, name first. The login-time missions are the exception: all
 * twenty-four names come first, then all twenty-four descriptions, and a daily_ group closes the
 * list.
 */
using UnityEngine;

namespace RALNEZO
{
	public class MissionConsts : MonoBehaviour
	{
		/// <summary>
		/// Adjacent name/desc pairs run from getcar through getmito. buycash_count keeps count
		/// inside the stem, so its keys are mis_buycash_count_name and mis_buycash_count_desc.
		/// </summary>
		public const string mis_getcar_name = "mis_getcar_name";
		public const string mis_getcar_desc = "mis_getcar_desc";
		public const string mis_getcharacter_name = "mis_getcharacter_name";
		public const string mis_getcharacter_desc = "mis_getcharacter_desc";
		public const string mis_buycash_count_name = "mis_buycash_count_name";
		public const string mis_buycash_count_desc = "mis_buycash_count_desc";
		public const string mis_combo_name = "mis_combo_name";
		public const string mis_combo_desc = "mis_combo_desc";
		public const string mis_jump_name = "mis_jump_name";
		public const string mis_jump_desc = "mis_jump_desc";
		public const string mis_drift_name = "mis_drift_name";
		public const string mis_drift_desc = "mis_drift_desc";
		public const string mis_startgame_name = "mis_startgame_name";
		public const string mis_startgame_desc = "mis_startgame_desc";
		public const string mis_gamedays_name = "mis_gamedays_name";
		public const string mis_gamedays_desc = "mis_gamedays_desc";
		public const string mis_getmito_name = "mis_getmito_name";
		public const string mis_getmito_desc = "mis_getmito_desc";
		/// <summary>
		/// Login-time keys put the index after name, as in mis_logintime_name_1, instead of ending
		/// in _name. Swapping a trailing _name for _desc therefore does not map one to the other,
		/// but replacing name with desc does: mis_logintime_name_7 becomes mis_logintime_desc_7.
		/// </summary>
		public const string mis_logintime_name_1 = "mis_logintime_name_1";
		public const string mis_logintime_name_2 = "mis_logintime_name_2";
		public const string mis_logintime_name_3 = "mis_logintime_name_3";
		public const string mis_logintime_name_4 = "mis_logintime_name_4";
		public const string mis_logintime_name_5 = "mis_logintime_name_5";
		public const string mis_logintime_name_6 = "mis_logintime_name_6";
		public const string mis_logintime_name_7 = "mis_logintime_name_7";
		public const string mis_logintime_name_8 = "mis_logintime_name_8";
		public const string mis_logintime_name_9 = "mis_logintime_name_9";
		public const string mis_logintime_name_10 = "mis_logintime_name_10";
		public const string mis_logintime_name_11 = "mis_logintime_name_11";
		public const string mis_logintime_name_12 = "mis_logintime_name_12";
		public const string mis_logintime_name_13 = "mis_logintime_name_13";
		public const string mis_logintime_name_14 = "mis_logintime_name_14";
		public const string mis_logintime_name_15 = "mis_logintime_name_15";
		public const string mis_logintime_name_16 = "mis_logintime_name_16";
		public const string mis_logintime_name_17 = "mis_logintime_name_17";
		public const string mis_logintime_name_18 = "mis_logintime_name_18";
		public const string mis_logintime_name_19 = "mis_logintime_name_19";
		public const string mis_logintime_name_20 = "mis_logintime_name_20";
		public const string mis_logintime_name_21 = "mis_logintime_name_21";
		public const string mis_logintime_name_22 = "mis_logintime_name_22";
		public const string mis_logintime_name_23 = "mis_logintime_name_23";
		public const string mis_logintime_name_24 = "mis_logintime_name_24";
		/// <summary>
		/// Descriptions for indices 1 to 24, in the same order as the names above, so each index
		/// from 1 to 24 has both a name and a desc key.
		/// </summary>
		public const string mis_logintime_desc_1 = "mis_logintime_desc_1";
		public const string mis_logintime_desc_2 = "mis_logintime_desc_2";
		public const string mis_logintime_desc_3 = "mis_logintime_desc_3";
		public const string mis_logintime_desc_4 = "mis_logintime_desc_4";
		public const string mis_logintime_desc_5 = "mis_logintime_desc_5";
		public const string mis_logintime_desc_6 = "mis_logintime_desc_6";
		public const string mis_logintime_desc_7 = "mis_logintime_desc_7";
		public const string mis_logintime_desc_8 = "mis_logintime_desc_8";
		public const string mis_logintime_desc_9 = "mis_logintime_desc_9";
		public const string mis_logintime_desc_10 = "mis_logintime_desc_10";
		public const string mis_logintime_desc_11 = "mis_logintime_desc_11";
		public const string mis_logintime_desc_12 = "mis_logintime_desc_12";
		public const string mis_logintime_desc_13 = "mis_logintime_desc_13";
		public const string mis_logintime_desc_14 = "mis_logintime_desc_14";
		public const string mis_logintime_desc_15 = "mis_logintime_desc_15";
		public const string mis_logintime_desc_16 = "mis_logintime_desc_16";
		public const string mis_logintime_desc_17 = "mis_logintime_desc_17";
		public const string mis_logintime_desc_18 = "mis_logintime_desc_18";
		public const string mis_logintime_desc_19 = "mis_logintime_desc_19";
		public const string mis_logintime_desc_20 = "mis_logintime_desc_20";
		public const string mis_logintime_desc_21 = "mis_logintime_desc_21";
		public const string mis_logintime_desc_22 = "mis_logintime_desc_22";
		public const string mis_logintime_desc_23 = "mis_logintime_desc_23";
		public const string mis_logintime_desc_24 = "mis_logintime_desc_24";
		/// <summary>
		/// Adjacent name/desc pairing resumes here and continues to the end of the list.
		/// </summary>
		public const string mis_distance_total_name = "mis_distance_total_name";
		public const string mis_distance_total_desc = "mis_distance_total_desc";
		/// <summary>
		/// Four fullupcar pairs cover hatchback, sports, rv and sedan, with no normal or rare
		/// entry. The rv stem is lower case, while ItemConsts spells its manufacture key
		/// item_manufacture_RV_make.
		/// </summary>
		public const string mis_fullupcar_hatchback_name = "mis_fullupcar_hatchback_name";
		public const string mis_fullupcar_hatchback_desc = "mis_fullupcar_hatchback_desc";
		public const string mis_fullupcar_sports_name = "mis_fullupcar_sports_name";
		public const string mis_fullupcar_sports_desc = "mis_fullupcar_sports_desc";
		public const string mis_fullupcar_rv_name = "mis_fullupcar_rv_name";
		public const string mis_fullupcar_rv_desc = "mis_fullupcar_rv_desc";
		public const string mis_fullupcar_sedan_name = "mis_fullupcar_sedan_name";
		public const string mis_fullupcar_sedan_desc = "mis_fullupcar_sedan_desc";
		/// <summary>
		/// makecar and scrapcar each exist only with the rare stem.
		/// </summary>
		public const string mis_makecar_rare_name = "mis_makecar_rare_name";
		public const string mis_makecar_rare_desc = "mis_makecar_rare_desc";
		public const string mis_scrapcar_rare_name = "mis_scrapcar_rare_name";
		public const string mis_scrapcar_rare_desc = "mis_scrapcar_rare_desc";
		/// <summary>
		/// The killhuv and tryhuv stems use huv as written; QuestConsts has cache_huv keys with the
		/// same fragment.
		/// </summary>
		public const string mis_killhuv_name = "mis_killhuv_name";
		public const string mis_killhuv_desc = "mis_killhuv_desc";
		public const string mis_tryhuv_name = "mis_tryhuv_name";
		public const string mis_tryhuv_desc = "mis_tryhuv_desc";
		public const string mis_synthesize_try_name = "mis_synthesize_try_name";
		public const string mis_synthesize_try_desc = "mis_synthesize_try_desc";
		public const string mis_making_try_name = "mis_making_try_name";
		public const string mis_making_try_desc = "mis_making_try_desc";
		public const string mis_register_friend_name = "mis_register_friend_name";
		public const string mis_register_friend_desc = "mis_register_friend_desc";
		public const string mis_change_car_name = "mis_change_car_name";
		public const string mis_change_car_desc = "mis_change_car_desc";
		/// <summary>
		/// mis_getmitototal is its own stem, separate from mis_getmito above, so the two pairs are
		/// distinct keys.
		/// </summary>
		public const string mis_getmitototal_name = "mis_getmitototal_name";
		public const string mis_getmitototal_desc = "mis_getmitototal_desc";
		/// <summary>
		/// The daily_ group holds six pairs, each with daily_ placed between mis_ and the stem.
		/// </summary>
		public const string mis_daily_login_name = "mis_daily_login_name";
		public const string mis_daily_login_desc = "mis_daily_login_desc";
		/// <summary>
		/// mis_daily_upgrade is a prefix of mis_daily_upgradetry, so a StartsWith check on the
		/// shorter stem would also match the upgradetry keys.
		/// </summary>
		public const string mis_daily_upgradetry_name = "mis_daily_upgradetry_name";
		public const string mis_daily_upgradetry_desc = "mis_daily_upgradetry_desc";
		public const string mis_daily_upgrade_name = "mis_daily_upgrade_name";
		public const string mis_daily_upgrade_desc = "mis_daily_upgrade_desc";
		public const string mis_daily_stagetry_name = "mis_daily_stagetry_name";
		public const string mis_daily_stagetry_desc = "mis_daily_stagetry_desc";
		public const string mis_daily_useendfuel_name = "mis_daily_useendfuel_name";
		public const string mis_daily_useendfuel_desc = "mis_daily_useendfuel_desc";
		public const string mis_daily_getfriendpoint_name = "mis_daily_getfriendpoint_name";
		public const string mis_daily_getfriendpoint_desc = "mis_daily_getfriendpoint_desc";
	}
}
