/*
 * Holds message identifiers as string constants on a MonoBehaviour, each value spelled exactly
 * like its name, so callers read them without any instance. The list runs from download and
 * version-check failures through confirmation prompts, shortage notices and capacity warnings.
 */
using UnityEngine;

namespace RALNEZO
{
	public class MessageBoxConsts : MonoBehaviour
	{
        /// <summary>
        /// The first seven keys concern failed downloads or checks of version info, build version
        /// and binary property data, and they are grouped ahead of the gameplay prompts.
        /// </summary>
        public const string cannot_download_game_data = "cannot_download_game_data";
        public const string cannot_download_version_info = "cannot_download_version_info";
        public const string version_info_has_invalid_head = "version_info_has_invalid_head";
        public const string failed_to_verify_build_version = "failed_to_verify_build_version";
        public const string cannot_download_binary_property = "cannot_download_binary_property";
        public const string binary_property_has_invalid_head = "binary_property_has_invalid_head";
        public const string cannot_parse_binary_property = "cannot_parse_binary_property";
		/// <summary>
		/// Several values keep mixed case, such as you_dont_have_a_Character,
		/// your_friend_count_is_Max, do_you_want_open_the_giftBox and Do_you_want_to_sell_vehicle.
		/// Any case-sensitive lookup must match that casing exactly.
		/// </summary>
		public const string you_dont_have_a_Character = "you_dont_have_a_Character";
		public const string not_found = "not_found";
		public const string you_dont_have_a_vehicle = "you_dont_have_a_vehicle";
		public const string sorry_failed_to_upgrade = "sorry_failed_to_upgrade";
		public const string will_you_get_this_reward = "will_you_get_this_reward";
		public const string are_you_sure_you_want_to_request = "are_you_sure_you_want_to_request";
		public const string your_friend_count_is_Max = "your_friend_count_is_Max";
		public const string equip_your_character_and_vehicle = "equip_your_character_and_vehicle";
		public const string are_you_sure_want_to_send = "are_you_sure_want_to_send";
		public const string are_you_sure_want_to_remove = "are_you_sure_want_to_remove";
		public const string do_you_want_open_the_giftBox = "do_you_want_open_the_giftBox";
		public const string are_you_sure_you_want_to_accept = "are_you_sure_you_want_to_accept";
		public const string are_you_sure_you_want_to_refuse = "are_you_sure_you_want_to_refuse";
		public const string are_you_sure_you_want_to_get_in = "are_you_sure_you_want_to_get_in";
		public const string do_you_want_to_go_to_item_shop = "do_you_want_to_go_to_item_shop";
		public const string are_you_sure_you_want_to_choose = "are_you_sure_you_want_to_choose";
		public const string are_you_sure_you_want_to_quit = "are_you_sure_you_want_to_quit";
		public const string select_a_vehicle_to_start = "select_a_vehicle_to_start";
		public const string select_a_character_to_start = "select_a_character_to_start";
		public const string do_you_want_more_stamina = "do_you_want_more_stamina";
		public const string select_a_base_vehicle = "select_a_base_vehicle";
		public const string select_a_material_vehicle = "select_a_material_vehicle";
		public const string maximum_level_already = "maximum_level_already";
		/// <summary>
		/// not_enough_mito and not_enough_cash are separate keys, as are the three space warnings
		/// for garage, inventory and the two together.
		/// </summary>
		public const string not_enough_mito = "not_enough_mito";
		public const string you_are_driving_this_vehicle = "you_are_driving_this_vehicle";
		public const string sorry_there_are_same_vehicle = "sorry_there_are_same_vehicle";
		public const string you_need_a_material_same_level_to_promote = "you_need_a_material_same_level_to_promote";
		public const string do_you_want_to_synthesize = "do_you_want_to_synthesize";
		public const string log_out_and_will_be_quit_app = "log_out_and_will_be_quit_app";
		/// <summary>
		/// sure_you_want_to_buy, sure_you_want_to_cash and sure_you_want_to_mito differ only in
		/// their last word and are three distinct strings.
		/// </summary>
		public const string sure_you_want_to_buy = "sure_you_want_to_buy";
		public const string sure_you_want_to_cash = "sure_you_want_to_cash";
		public const string sure_you_want_to_mito = "sure_you_want_to_mito";
		public const string do_you_want_to_buy_a_decoration_item = "do_you_want_to_buy_a_decoration_item";
		public const string not_enough_space_in_garage_or_inventory = "not_enough_space_in_garage_or_inventory";
		public const string not_enough_space_in_inventory = "not_enough_space_in_inventory";
		public const string not_enough_cash = "not_enough_cash";
		public const string you_already_have_this_character = "you_already_have_this_character";
		public const string not_enough_space_in_garage = "not_enough_space_in_garage";
		public const string not_enough_stamina = "not_enough_stamina";
		public const string succeeded_it_takes_several_minutes = "succeeded_it_takes_several_minutes";
		public const string increase_to_space = "increase_to_space";
		/// <summary>
		/// These bare single-word keys are not the same strings as ItemConsts.item_etc_inventory
		/// and its siblings.
		/// </summary>
		public const string inventory = "inventory";
		public const string garage = "garage";
		public const string friend = "friend";
		public const string you_are_getting_on_the_vehicle = "you_are_getting_on_the_vehicle";
		public const string vehicle_is_equipped_with_parts = "vehicle_is_equipped_with_parts";
		public const string Do_you_want_to_sell_vehicle = "Do_you_want_to_sell_vehicle";
	}
}
