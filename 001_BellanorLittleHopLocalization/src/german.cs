/*
 * Builds the German text table as one public static dictionary, filled once by the static
 * constructor. Its Add calls list the same 67 keys as the English and Chinese tables, but in a
 * different order starting from item_curlystaff_name. Lookups go by key, so this order changes no
 * result. A key missing here would only show up as a failed lookup at run time, not at build time.
 */
using System.Collections.Generic;

namespace Bellanor.LittleHop.Localization 
{
	/// <summary>
	/// Matches the English and Chinese classes member for member: a single static Texts field and a
	/// static constructor.
	/// </summary>
	public class German {
		/// <summary>
		/// Keys compare ordinally and case-sensitively. The indexer throws KeyNotFoundException for
		/// an absent key, whereas TryGetValue returns false and sets its output to null.
		/// </summary>
		public static Dictionary<string, string> Texts;
	
		/// <summary>
		/// The runtime calls this once, before the first read of Texts. A duplicate key in the Add
		/// calls below throws ArgumentException. Because that happens in a type initializer, every
		/// later access to German fails with TypeInitializationException.
		/// </summary>
		static German() {
			Texts = new Dictionary<string, string>();
			// Entries are grouped differently from the other two languages. When adding a key,
			// search this list by name rather than by position to confirm the key is not already
			// present.
			Texts.Add("item_curlystaff_name", "Kringel Stengel");
			Texts.Add("tsk_desc_dayscompleted", "Erreiche [ff0000]Tag {value}[-]! ");
			Texts.Add("not_enough_coins_msg", "Nicht genug Münzen!");
			Texts.Add("tsk_desc_runduration", "Schaffe einen [ff0000]{value} Minuten langen Lauf[-]!");
			Texts.Add("mhp_hold", "Halte");
			Texts.Add("mms_ls_desc", "Level");
			Texts.Add("iap_coinmultiplier_desc", "Sammle doppelt so viele Münzen\r\n");
			Texts.Add("gen_txt_purchasecanceled", "Kauf abgebrochen");
			Texts.Add("gen_rmb", "¥￥");
			Texts.Add("mmh_tab_balls", "Bälle");
			Texts.Add("item_curlystaff_desc", "Berühre einen Kringel Stengel und er wird sich zu einer tollen Sprungschanze ausrollen! So sammelst Du Bonus-Noten und Glühwürmchen!");
			Texts.Add("tsk_param_double_note", "goldene Doppelnote");
			// The {value} token can sit anywhere in the sentence, here after the opening [ff0000]
			// marker and before "Mal". The stored text is returned unchanged with the token in
			// place.
			Texts.Add("tsk_desc_fevermodestarted", "Starte in einem Lauf [ff0000]{value} Mal den Fieber-Modus[-]!");
			Texts.Add("mo_btn_english", "English");
			Texts.Add("tsk_desc_jumpduration", "Mache einen [ff0000]{value} Sekunden Sprung[-]!");
			Texts.Add("mhp_hdr_collectfireflies", "Sammle");
			Texts.Add("loading_desc", "Lade...");
			Texts.Add("mhp_txt_fireflyinfo", "Ohne Licht während der Nacht ist das Spiel zu Ende!");
			Texts.Add("credits_privacy", "Privacy Policy");
			Texts.Add("tsk_btn_txt", "Freischalten");
			Texts.Add("tsk_desc_scorereached", "Erreiche [ff0000]{value} Punkte[-] in einem Lauf!");
			Texts.Add("mms_btn_buynotes", "Kaufe");
			Texts.Add("mg_lbl_revive", "Mehr Licht!");
			Texts.Add("mo_btn_german", "Deutsch");
			Texts.Add("mo_btn_language", "Sprache");
			Texts.Add("tsk_desc_nightscompleted", "Erreiche [ff0000]Nacht {value}[-]!");
			Texts.Add("mms_ms_desc", "Magische Pflanzen!");
			Texts.Add("tsk_desc_overalljumpduration", "Erreiche in einem Lauf [ff0000]{value} Sekunden an Sprungzeit[-]!");
			Texts.Add("mo_btn_help", "Hilfe");
			Texts.Add("item_berrybush_name", "Beerenbusch");
			Texts.Add("mo_btn_moregames", "Mehr Spiele");
			Texts.Add("mmh_tab_clothes", "Kleidung");
			Texts.Add("mr_lbl_notes_collected", "{value} Noten eingesammelt");
			Texts.Add("gen_yuan", "Yuan");
			Texts.Add("tsk_param_note", "goldene Noten");
			Texts.Add("ms_hdr", "Shop");
			Texts.Add("item_berrybush_desc", "Die magischen Beeren beschleunigen Hoppetee auf eine wahnsinnige Geschwindigkeit! Dazu gibt's Bonus-Noten und Glühwürmchen!");
			Texts.Add("mmh_clothes_chinaset", "ChinaSet");
			Texts.Add("day_reached", "Tag {value}");
			Texts.Add("mmh_hdr", "My Hoppetee");
			// The {version} token appears in this entry alone and is stored as literal text.
			Texts.Add("credits_legal", "Hoppetee!\r\n{version}\r\n\r\n(c) 2013 Clara Weiss \r\nHoppetee! and Game Characters are\r\nTrademarks of Clara and Paul Weiss\r\nand are\r\n protected by international \r\ncopyright laws.\r\nAll rights reserved.\r\nwww.publisher.example\r\n  \r\nSupport\r\nsupport[at]publisher.example");
			Texts.Add("item_coneflower_desc", "Die Kanonenpflanze katapultiert Hoppetee in hohem Bogen hinaus! In der Luft gibt's Bonus-Noten und Glühwürmchen!");
			Texts.Add("mmh_ball_level", "Level {value}");
			// Uses both {value} and {param}, and is the only entry here with {param}. Entries such
			// as tsk_param_coin are plain nouns with no tokens.
			Texts.Add("tsk_desc_collect", "Sammle [ff0000]{value} {param}[-] in einem Lauf!");
			Texts.Add("night_reached", "Nacht {value}");
			Texts.Add("tsk_param_coin", "Münzen");
			Texts.Add("gen_txt_purchasesuccess", "Einkauf erfolgreich abgeschlossen");
			Texts.Add("ms_tab_sets", "Sets");
			Texts.Add("tsk_param_firefly", "Glühwürmchen");
			Texts.Add("mhp_hdr_movement", "Laufe so weit Du kannst!");
			Texts.Add("tsk_desc_fevermodeduration", "Erhalte einen [ff0000]Fieber-Modus für {value} Sekunden[-] aufrecht!");
			Texts.Add("mh_hdr", "Persönliche Bestleistungen");
			Texts.Add("mhp_hdr_usemagicseeds", "Aktiviere magische Pflanzen als Hilfe!");
			Texts.Add("gen_txt_purchasefailed", "Kauf fehlgeschlagen");
			Texts.Add("no_network_connection_msg", "Du bist nicht mit dem Internet verbunden!");
			Texts.Add("mhp_release", "Loslassen");
			Texts.Add("mhp_hdr_completetasks", "Erfülle Aufgaben um neue Bälle zu bekommen!");
			Texts.Add("not_bought_yet_msg", "Willst du das Chinaset kaufen?");
			Texts.Add("item_coneflower_name", "Kanonenpflanze");
			Texts.Add("score_total", "Total");
			Texts.Add("mo_btn_restorepurchases", "Käufe zurücksetzen");
			Texts.Add("credits_eula", "End User License Agreement");
			Texts.Add("want_to_buy_coins_msg", "Nicht genug Münzen! Willst du mehr kaufen?");
			Texts.Add("credits_credits", "Credits\r\n  \r\nIdea\r\nClara and Paul Weiss\r\n  \r\nPublisher\r\nClara Weiss\r\n  \r\nClara Weiss\r\n\r\nProducer   Clara Weiss\r\nProject Lead   Paul Weiss\r\nCharacter Design   Paul Weiss\r\nCinematics   Paul Weiss\r\n   \r\n \r\nBellanor Entertainment GmbH\r\n\r\nProject Lead   \r\nErik Holm \r\nLukas Brand\r\n\r\nCreative Producer   Jonas Keller\r\nCreative Director   Felix Roth\r\nArt Director   Moritz Lang\r\nTechnical Director   Tobias Frey\r\nExecutive Producer   Stefan Ott\r\nManaging Director   Daniel Sauer\r\n \r\nProgramming\r\nJan Winter\r\nLaura Stein   \r\nNiklas Hoff\r\nLeon Graf\r\n \r\nGame Design\r\nFelix Roth\r\nSven Adler \r\nMark Busch\r\n \r\n2D Art\r\nMoritz Lang\r\nLena Kurz   \r\nBen Ahrens\r\n \r\n3D & Animation\r\nKai Moser   \r\nTim Engel\r\n \r\nTechnical Artist\r\nRalf Jung\r\n \r\nQuality Assurance\r\nUwe Lorenz\r\n \r\nSound & Music Design\r\nExample Sound Studio\r\n \r\nAdditonal Sound FX and Video Editing\r\nOlaf Pohl\r\n  \r\n \r\nLegal\r\nExample Legal Partners, Munich\r\n \r\nTester\r\nMaria Seidel   Nils Seidel\r\nPetra Kuhn   Rolf Kuhn\r\n  \r\nSpecial Thanks\r\nSophie Seidel   Karl Seidel\r\n  \r\nPowered by\r\nUnity3D\r\n (TM)\r\n  \r\n \r\nhttp://www.game.example\r\n  \r\nThank’s for playing!");
Texts.Add("mr_lbl_nights_reached", "Nacht {value} erreicht");
Texts.Add("ms_tab_coins", "Münzen");
// This is the last of the 67 entries. Once the constructor returns, the table holds every key, and
// this class adds no more.
Texts.Add("score_hdr", "Score");
		}
	}
}
