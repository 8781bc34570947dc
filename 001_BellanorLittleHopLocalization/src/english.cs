/*
 * Builds the English text table: one public static dictionary from text keys to English display
 * strings, filled once by the static constructor before first use. It holds the same keys as the
 * Chinese and German tables, added in the same order as the Chinese one. The languages are tied
 * together by key, not by position, so the order of the Add calls has no effect on lookups.
 */
using System.Collections.Generic;

namespace Bellanor.LittleHop.Localization 
{
	/// <summary>
	/// Has no instance members, so all use goes through the static Texts field.
	/// </summary>
	public class English {
		/// <summary>
		/// Indexing with a key not added below throws KeyNotFoundException, while TryGetValue
		/// reports a miss without throwing. The field is public and assignable, so the table built
		/// by the constructor stays in use only until other code assigns or changes it.
		/// </summary>
		public static Dictionary<string, string> Texts;
	
		/// <summary>
		/// Each Add call inserts one pair, 67 in total. Adding a key that is already present throws
		/// ArgumentException, which would surface as TypeInitializationException the first time
		/// English is used.
		/// </summary>
		static English() {
			Texts = new Dictionary<string, string>();
			Texts.Add("mhp_hdr_usemagicseeds", "Activate magic plants to help you!");
Texts.Add("gen_txt_purchasefailed", "Purchase failed");
Texts.Add("no_network_connection_msg", "There is no network connection!");
Texts.Add("mhp_release", "Release");
Texts.Add("mhp_hdr_completetasks", "Complete tasks to earn new balls!");
Texts.Add("not_bought_yet_msg", "Do you want to buy the Chinaset?");
Texts.Add("item_coneflower_name", "Cannon Plant");
Texts.Add("score_total", "Total");
Texts.Add("mo_btn_restorepurchases", "Reset Purchases");
Texts.Add("credits_eula", "End User License Agreement");
Texts.Add("want_to_buy_coins_msg", "Not enough coins! Want to buy more?");
// One string literal holds the whole credits screen. \r\n pairs break the lines, and runs of
// spaces separate a role from a name on the same line, so layout changes are made by editing these
// characters.
Texts.Add("credits_credits", "Credits\r\n  \r\nIdea\r\nClara and Paul Weiss\r\n  \r\nPublisher\r\nClara Weiss\r\n  \r\nClara Weiss\r\n\r\nProducer   Clara Weiss\r\nProject Lead   Paul Weiss\r\nCharacter Design   Paul Weiss\r\nCinematics   Paul Weiss\r\n   \r\n \r\nBellanor Entertainment GmbH\r\n\r\nProject Lead   \r\nErik Holm \r\nLukas Brand\r\n\r\nCreative Producer   Jonas Keller\r\nCreative Director   Felix Roth\r\nArt Director   Moritz Lang\r\nTechnical Director   Tobias Frey\r\nExecutive Producer   Stefan Ott\r\nManaging Director   Daniel Sauer\r\n \r\nProgramming\r\nJan Winter\r\nLaura Stein   \r\nNiklas Hoff\r\nLeon Graf\r\n \r\nGame Design\r\nFelix Roth\r\nSven Adler \r\nMark Busch\r\n \r\n2D Art\r\nMoritz Lang\r\nLena Kurz   \r\nBen Ahrens\r\n \r\n3D & Animation\r\nKai Moser   \r\nTim Engel\r\n \r\nTechnical Artist\r\nRalf Jung\r\n \r\nQuality Assurance\r\nUwe Lorenz\r\n \r\nSound & Music Design\r\nExample Sound Studio\r\n \r\nAdditonal Sound FX and Video Editing\r\nOlaf Pohl\r\n  \r\n \r\nLegal\r\nExample Legal Partners, Munich\r\n \r\nTester\r\nMaria Seidel   Nils Seidel\r\nPetra Kuhn   Rolf Kuhn\r\n  \r\nSpecial Thanks\r\nSophie Seidel   Karl Seidel\r\n  \r\nPowered by\r\nUnity3D\r\n (TM)\r\n  \r\n \r\nhttp://www.game.example\r\n  \r\nThank’s for playing!");
Texts.Add("mr_lbl_nights_reached", "Night {value} reached");
Texts.Add("ms_tab_coins", "Coins");
Texts.Add("score_hdr", "Score");
Texts.Add("ms_hdr", "Shop");
Texts.Add("item_berrybush_desc", "The magic berries accelerate Hoppetee to insane speed! In addition you'll get bonus notes and fireflies!");
Texts.Add("mmh_clothes_chinaset", "ChinaSet");
Texts.Add("day_reached", "Day {value}");
Texts.Add("mmh_hdr", "My Hoppetee");
// Only this entry carries a {version} token, and it is kept as literal text in the stored value.
Texts.Add("credits_legal", "Hoppetee!\r\n{version}\r\n\r\n(c) 2013 Clara Weiss \r\nHoppetee! and Game Characters are\r\nTrademarks of Clara and Paul Weiss\r\nand are\r\n protected by international \r\ncopyright laws.\r\nAll rights reserved.\r\nwww.publisher.example\r\n  \r\nSupport\r\nsupport[at]publisher.example");
Texts.Add("item_coneflower_desc", "The Cannon Plant launches Hoppetee high up in the sky! In the air you'll get bonus notes and fireflies!");
Texts.Add("mmh_ball_level", "Level {value}");
// Both {value} and {param} are present, and the returned text keeps both tokens and the [ff0000]
// ... [-] markers: "Collect [ff0000]{value} {param}[-] in one run!" comes back exactly as written.
Texts.Add("tsk_desc_collect", "Collect [ff0000]{value} {param}[-] in one run!");
Texts.Add("night_reached", "Night {value}");
// The tsk_param_ entries are bare nouns with no tokens of their own, unlike the tsk_desc_ entries
// around them.
Texts.Add("tsk_param_coin", "coins");
Texts.Add("gen_txt_purchasesuccess", "Purchase successful");
Texts.Add("ms_tab_sets", "Sets");
Texts.Add("tsk_param_firefly", "fireflies");
Texts.Add("mhp_hdr_movement", "Run as far as you can!");
Texts.Add("tsk_desc_fevermodeduration", "Keep a [ff0000]fever mode running for {value} seconds[-]!");
Texts.Add("mh_hdr", "Personal Highscores");
Texts.Add("mhp_txt_fireflyinfo", "Without light during the night the game will end!");
Texts.Add("credits_privacy", "Privacy Policy");
Texts.Add("tsk_btn_txt", "Unlock");
Texts.Add("tsk_desc_scorereached", "Reach [ff0000]{value} points[-] in one run!");
Texts.Add("mms_btn_buynotes", "Buy");
Texts.Add("mg_lbl_revive", "More light!");
Texts.Add("mo_btn_german", "Deutsch");
Texts.Add("mo_btn_language", "Language");
Texts.Add("tsk_desc_nightscompleted", "Reach [ff0000]night {value}[-]!");
Texts.Add("mms_ms_desc", "Magic Plants!");
Texts.Add("tsk_desc_overalljumpduration", "Spend [ff0000]{value} seconds in the air[-] in one run!");
Texts.Add("mo_btn_help", "Help");
Texts.Add("item_berrybush_name", "Berry Bush");
Texts.Add("mo_btn_moregames", "More Games");
Texts.Add("mmh_tab_clothes", "Clothes");
Texts.Add("mr_lbl_notes_collected", "{value} notes collected");
Texts.Add("gen_yuan", "Yuan");
Texts.Add("tsk_param_note", "golden notes");
Texts.Add("item_curlystaff_name", "Curly Stem");
Texts.Add("tsk_desc_dayscompleted", "Reach [ff0000]day {value}[-]!");
Texts.Add("not_enough_coins_msg", "Not enough coins!");
Texts.Add("tsk_desc_runduration", "Achieve a [ff0000]{value} Minute long run[-]!");
Texts.Add("mhp_hold", "Hold");
Texts.Add("mms_ls_desc", "Level");
Texts.Add("iap_coinmultiplier_desc", "Collect twice as many coins");
Texts.Add("gen_txt_purchasecanceled", "Purchase canceled");
Texts.Add("gen_rmb", "¥￥");
Texts.Add("mmh_tab_balls", "Balls");
Texts.Add("item_curlystaff_desc", "Touch a Curly Stem and it will roll out into an awesome sky jump! This way you'll get bonus notes and fireflies!");
Texts.Add("tsk_param_double_note", "golden double note");
Texts.Add("tsk_desc_fevermodestarted", "Start the [ff0000]fever mode {value} times in one run[-]!");
Texts.Add("mo_btn_english", "English");
Texts.Add("tsk_desc_jumpduration", "Do a [ff0000]{value} seconds long Jump[-]!");
Texts.Add("mhp_hdr_collectfireflies", "Collect");
Texts.Add("loading_desc", "Loading...");
		}
	}
}
