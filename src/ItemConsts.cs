/*
 * Declares item identifier strings as public constants on a MonoBehaviour, and every constant's
 * value is spelled exactly like its own name. Because they are C# consts, a read such as
 * ItemConsts.item_paint_Red needs no instance or attached component. The compiler also copies the
 * literal into the calling code, so a changed value reaches callers only when they are rebuilt.
 * The constants fall into families by prefix: paint, decal, light and booster colours, stat parts
 * per suffix, manufacture materials, play items, currency packs and a lone giftbox. Declaration
 * order has no effect on any value.
 */
using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// The class holds only constants and no instance state, so attaching it to a GameObject
	/// changes nothing about these values.
	/// </summary>
	public class ItemConsts : MonoBehaviour 
	{
        /// <summary>
        /// Eight paint colours from White to Black. The colour word keeps its capital letter in
        /// both name and value, so a case-sensitive comparison treats item_paint_red as a different
        /// string.
        /// </summary>
        public const string item_paint_White = "item_paint_White";
        public const string item_paint_Red = "item_paint_Red";
        public const string item_paint_Violet = "item_paint_Violet";
        public const string item_paint_Blue = "item_paint_Blue";
        public const string item_paint_Yellow = "item_paint_Yellow";
        public const string item_paint_Orange = "item_paint_Orange";
        public const string item_paint_Green = "item_paint_Green";
        public const string item_paint_Black = "item_paint_Black";
        /// <summary>
        /// Eight decal keys. Spellings such as nife and havy are part of the value itself, so
        /// correcting only the name or only the value would break the name-equals-value pattern the
        /// file keeps.
        /// </summary>
        public const string item_decal_basic = "item_decal_basic";
        public const string item_decal_line = "item_decal_line";
        public const string item_decal_paint = "item_decal_paint";
        public const string item_decal_nife = "item_decal_nife";
        public const string item_decal_rider = "item_decal_rider";
        public const string item_decal_havy = "item_decal_havy";
        public const string item_decal_shock = "item_decal_shock";
        public const string item_decal_pinpoint = "item_decal_pinpoint";
        /// <summary>
        /// Eight light colours. This set includes Pink and Lime but not Orange or Black, unlike the
        /// paint set, so the colour words are not interchangeable between these families.
        /// </summary>
        public const string item_light_White = "item_light_White";
        public const string item_light_Yellow = "item_light_Yellow";
        public const string item_light_Red = "item_light_Red";
        public const string item_light_Violet = "item_light_Violet";
        public const string item_light_Pink = "item_light_Pink";
        public const string item_light_Blue = "item_light_Blue";
        public const string item_light_Green = "item_light_Green";
        public const string item_light_Lime = "item_light_Lime";
        /// <summary>
        /// Booster colours reuse the same eight colour words as the light family, with Lime and
        /// Green in swapped order, which changes no value.
        /// </summary>
        public const string item_booster_White = "item_booster_White";
        public const string item_booster_Yellow = "item_booster_Yellow";
        public const string item_booster_Red = "item_booster_Red";
        public const string item_booster_Violet = "item_booster_Violet";
        public const string item_booster_Pink = "item_booster_Pink";
        public const string item_booster_Blue = "item_booster_Blue";
        public const string item_booster_Lime = "item_booster_Lime";
        public const string item_booster_Green = "item_booster_Green";
		/// <summary>
		/// Sixty part keys follow the pattern item_parts_{stat}_{suffix}: four stats (accel, speed,
		/// crash, boost) for each of fifteen suffixes from small to enigma. Within a suffix they
		/// are always declared in accel, speed, crash, boost order, so the suffix vivace gives
		/// item_parts_accel_vivace through item_parts_boost_vivace on four consecutive lines.
		/// </summary>
		public const string item_parts_accel_small = "item_parts_accel_small";
		public const string item_parts_speed_small = "item_parts_speed_small";
		public const string item_parts_crash_small = "item_parts_crash_small";
		public const string item_parts_boost_small = "item_parts_boost_small";
		public const string item_parts_accel_boxer = "item_parts_accel_boxer";
		public const string item_parts_speed_boxer = "item_parts_speed_boxer";
		public const string item_parts_crash_boxer = "item_parts_crash_boxer";
		public const string item_parts_boost_boxer = "item_parts_boost_boxer";
		public const string item_parts_accel_vivace = "item_parts_accel_vivace";
		public const string item_parts_speed_vivace = "item_parts_speed_vivace";
		public const string item_parts_crash_vivace = "item_parts_crash_vivace";
		public const string item_parts_boost_vivace = "item_parts_boost_vivace";
		public const string item_parts_accel_spectre = "item_parts_accel_spectre";
		public const string item_parts_speed_spectre = "item_parts_speed_spectre";
		public const string item_parts_crash_spectre = "item_parts_crash_spectre";
		public const string item_parts_boost_spectre = "item_parts_boost_spectre";
		public const string item_parts_accel_riddle = "item_parts_accel_riddle";
		public const string item_parts_speed_riddle = "item_parts_speed_riddle";
		public const string item_parts_crash_riddle = "item_parts_crash_riddle";
		public const string item_parts_boost_riddle = "item_parts_boost_riddle";
		public const string item_parts_accel_middle = "item_parts_accel_middle";
		public const string item_parts_speed_middle = "item_parts_speed_middle";
		public const string item_parts_crash_middle = "item_parts_crash_middle";
		public const string item_parts_boost_middle = "item_parts_boost_middle";
		public const string item_parts_accel_winner = "item_parts_accel_winner";
		public const string item_parts_speed_winner = "item_parts_speed_winner";
		public const string item_parts_crash_winner = "item_parts_crash_winner";
		public const string item_parts_boost_winner = "item_parts_boost_winner";
		public const string item_parts_accel_allegro = "item_parts_accel_allegro";
		public const string item_parts_speed_allegro = "item_parts_speed_allegro";
		public const string item_parts_crash_allegro = "item_parts_crash_allegro";
		public const string item_parts_boost_allegro = "item_parts_boost_allegro";
		public const string item_parts_accel_ghost = "item_parts_accel_ghost";
		public const string item_parts_speed_ghost = "item_parts_speed_ghost";
		public const string item_parts_crash_ghost = "item_parts_crash_ghost";
		public const string item_parts_boost_ghost = "item_parts_boost_ghost";
		public const string item_parts_accel_myth = "item_parts_accel_myth";
		public const string item_parts_speed_myth = "item_parts_speed_myth";
		public const string item_parts_crash_myth = "item_parts_crash_myth";
		public const string item_parts_boost_myth = "item_parts_boost_myth";
		public const string item_parts_accel_big = "item_parts_accel_big";
		public const string item_parts_speed_big = "item_parts_speed_big";
		public const string item_parts_crash_big = "item_parts_crash_big";
		public const string item_parts_boost_big = "item_parts_boost_big";
		public const string item_parts_accel_champion = "item_parts_accel_champion";
		public const string item_parts_speed_champion = "item_parts_speed_champion";
		public const string item_parts_crash_champion = "item_parts_crash_champion";
		public const string item_parts_boost_champion = "item_parts_boost_champion";
		public const string item_parts_accel_presto = "item_parts_accel_presto";
		public const string item_parts_speed_presto = "item_parts_speed_presto";
		public const string item_parts_crash_presto = "item_parts_crash_presto";
		public const string item_parts_boost_presto = "item_parts_boost_presto";
		public const string item_parts_accel_devil = "item_parts_accel_devil";
		public const string item_parts_speed_devil = "item_parts_speed_devil";
		public const string item_parts_crash_devil = "item_parts_crash_devil";
		public const string item_parts_boost_devil = "item_parts_boost_devil";
		public const string item_parts_accel_enigma = "item_parts_accel_enigma";
		public const string item_parts_speed_enigma = "item_parts_speed_enigma";
		public const string item_parts_crash_enigma = "item_parts_crash_enigma";
		public const string item_parts_boost_enigma = "item_parts_boost_enigma";
		/// <summary>
		/// Six manufacture make keys. The RV entry keeps upper-case RV in its value, while
		/// MissionConsts uses lower-case rv in its fullupcar keys, so a key assembled from one by
		/// plain concatenation would not equal the other under case-sensitive comparison.
		/// </summary>
		public const string item_manufacture_normal_make = "item_manufacture_normal_make";
		public const string item_manufacture_hatchback_make = "item_manufacture_hatchback_make";
		public const string item_manufacture_sports_make = "item_manufacture_sports_make";
		public const string item_manufacture_RV_make = "item_manufacture_RV_make";
		public const string item_manufacture_sedan_make = "item_manufacture_sedan_make";
		public const string item_manufacture_rare_make = "item_manufacture_rare_make";
		/// <summary>
		/// Mitron material keys come in colour ladders: powder and stone each have plain, red, blue
		/// and purple variants here, and the matching gemstone ladder appears further down after
		/// the manufacture part groups.
		/// </summary>
		public const string item_manufacture_mitron_powder = "item_manufacture_mitron_powder";
		public const string item_manufacture_mitron_redpowder = "item_manufacture_mitron_redpowder";
		public const string item_manufacture_mitron_bluepowder = "item_manufacture_mitron_bluepowder";
		public const string item_manufacture_mitron_purplepowder = "item_manufacture_mitron_purplepowder";
		public const string item_manufacture_mitron_stone = "item_manufacture_mitron_stone";
		public const string item_manufacture_mitron_redstone = "item_manufacture_mitron_redstone";
		public const string item_manufacture_mitron_bluestone = "item_manufacture_mitron_bluestone";
		public const string item_manufacture_mitron_purplestone = "item_manufacture_mitron_purplestone";
		/// <summary>
		/// Manufacture part keys list their stats in speed, accel, crash, boost order, unlike the
		/// item_parts_ groups above. The lighting_ set that follows repeats the same four stats in
		/// the same order.
		/// </summary>
		public const string item_manufacture_speed_parts = "item_manufacture_speed_parts";
		public const string item_manufacture_accel_parts = "item_manufacture_accel_parts";
		public const string item_manufacture_crash_parts = "item_manufacture_crash_parts";
		public const string item_manufacture_boost_parts = "item_manufacture_boost_parts";
		public const string item_manufacture_lighting_speed_parts = "item_manufacture_lighting_speed_parts";
		public const string item_manufacture_lighting_accel_parts = "item_manufacture_lighting_accel_parts";
		public const string item_manufacture_lighting_crash_parts = "item_manufacture_lighting_crash_parts";
		public const string item_manufacture_lighting_boost_parts = "item_manufacture_lighting_boost_parts";
		/// <summary>
		/// The gemstone keys complete the plain, red, blue and purple pattern begun by powder and
		/// stone. The gold, ruby, kunzite and diamond keys after them have no colour variants.
		/// </summary>
		public const string item_manufacture_mitron_gemstone = "item_manufacture_mitron_gemstone";
		public const string item_manufacture_mitron_redgemstone = "item_manufacture_mitron_redgemstone";
		public const string item_manufacture_mitron_bluegemstone = "item_manufacture_mitron_bluegemstone";
		public const string item_manufacture_mitron_purplegemstone = "item_manufacture_mitron_purplegemstone";
		public const string item_manufacture_mitron_gold = "item_manufacture_mitron_gold";
		public const string item_manufacture_mitron_ruby = "item_manufacture_mitron_ruby";
		public const string item_manufacture_mitron_kunzite = "item_manufacture_mitron_kunzite";
		public const string item_manufacture_mitron_diamond = "item_manufacture_mitron_diamond";
		/// <summary>
		/// The component and perfectcomponent keys each cover the four stats, again in speed,
		/// accel, crash, boost order.
		/// </summary>
		public const string item_manufacture_speed_component = "item_manufacture_speed_component";
		public const string item_manufacture_accel_component = "item_manufacture_accel_component";
		public const string item_manufacture_crash_component = "item_manufacture_crash_component";
		public const string item_manufacture_boost_component = "item_manufacture_boost_component";
		public const string item_manufacture_speed_perfectcomponent = "item_manufacture_speed_perfectcomponent";
		public const string item_manufacture_accel_perfectcomponent = "item_manufacture_accel_perfectcomponent";
		public const string item_manufacture_crash_perfectcomponent = "item_manufacture_crash_perfectcomponent";
		public const string item_manufacture_boost_perfectcomponent = "item_manufacture_boost_perfectcomponent";
		/// <summary>
		/// A single pure crystal key with no stat or colour variants.
		/// </summary>
		public const string item_manufacture_pure_mitron_crystal = "item_manufacture_pure_mitron_crystal";
		/// <summary>
		/// Four item_play_ keys. The two chance improver keys right after them carry the
		/// item_manufacture_ prefix even though they sit in this part of the list.
		/// </summary>
		public const string item_play_high_fuel = "item_play_high_fuel";
		public const string item_play_boost_charge = "item_play_boost_charge";
		public const string item_play_emergency_fuel = "item_play_emergency_fuel";
		public const string item_play_turbo = "item_play_turbo";
		public const string item_manufacture_chance_improvers = "item_manufacture_chance_improvers";
		public const string item_manufacture_chance_high_improvers = "item_manufacture_chance_high_improvers";
		/// <summary>
		/// From here the play_ keys drop the item_ prefix, so a test for item_ at the start of a
		/// key will not match them. The booster_charge keys end in 30, 50 and 100, and those digits
		/// are simply part of the text.
		/// </summary>
		public const string play_omd_coin = "play_omd_coin";
		public const string play_itembox = "play_itembox";
        public const string play_booster_charge30 = "play_booster_charge30";
        public const string play_booster_charge50 = "play_booster_charge50";
        public const string play_booster_charge100 = "play_booster_charge100";
        public const string play_skidrush = "play_skidrush";
        public const string play_magnet = "play_magnet";
        public const string play_shield = "play_shield";
        /// <summary>
        /// Three item_etc_ keys with the words inventory, friend and garage. MessageBoxConsts has
        /// bare inventory, garage and friend constants without this prefix, so the two sets are
        /// distinct strings.
        /// </summary>
        public const string item_etc_inventory = "item_etc_inventory";
        public const string item_etc_friend = "item_etc_friend";
        public const string item_etc_garage = "item_etc_garage";
        /// <summary>
        /// Eleven item_mito_ keys whose names end in a number from 100 to 20000. The number exists
        /// only inside the text, so it can be read back as a number only by parsing the string.
        /// </summary>
        public const string item_mito_100 = "item_mito_100";
        public const string item_mito_500 = "item_mito_500";
        public const string item_mito_1000 = "item_mito_1000";
        public const string item_mito_2000 = "item_mito_2000";
        public const string item_mito_2500 = "item_mito_2500";
        public const string item_mito_3000 = "item_mito_3000";
        public const string item_mito_5000 = "item_mito_5000";
        public const string item_mito_7500 = "item_mito_7500";
        public const string item_mito_9000 = "item_mito_9000";
        public const string item_mito_10000 = "item_mito_10000";
        public const string item_mito_20000 = "item_mito_20000";
        /// <summary>
        /// Four item_cash_ keys ending in 1, 3, 5 and 10, with the same number-in-text pattern as
        /// the mito keys.
        /// </summary>
        public const string item_cash_1 = "item_cash_1";
        public const string item_cash_3 = "item_cash_3";
        public const string item_cash_5 = "item_cash_5";
        public const string item_cash_10 = "item_cash_10";
        /// <summary>
        /// The only constant in this class without an item_ or play_ prefix.
        /// </summary>
        public const string giftbox = "giftbox";
    }
}
