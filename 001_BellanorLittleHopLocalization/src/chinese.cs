/*
 * Builds a fixed lookup table that maps text keys to Chinese display strings, held in one public
 * static dictionary. The static constructor fills the table the first time the class is touched,
 * so a read of Chinese.Texts never finds it empty. The keys are the same 67 identifiers that the
 * English and German tables use, so a key chosen for one language also finds its text in the other
 * two.
 */
using System.Collections.Generic;

namespace Bellanor.LittleHop.Localization 
{
	public class Chinese {
		/// <summary>
		/// Keys map to display text. The default comparer for string keys is ordinal and
		/// case-sensitive, so a lookup must spell the key exactly: "score_hdr" matches, but
		/// "Score_hdr" does not.
		/// </summary>
		public static Dictionary<string, string> Texts;
	
		/// <summary>
		/// The runtime runs this once, before the first use of Texts. Dictionary.Add throws
		/// ArgumentException on a repeated key. An exception here leaves the type unusable, with
		/// TypeInitializationException on every later access, so each new key must be unique in
		/// this list.
		/// </summary>
		static Chinese() {
			Texts = new Dictionary<string, string>();
Texts.Add("mhp_hdr_usemagicseeds", "激活魔法植物来帮你");
Texts.Add("gen_txt_purchasefailed", "错误");
Texts.Add("no_network_connection_msg", "没有网络连接");
Texts.Add("mhp_release", "松开");
Texts.Add("mhp_hdr_completetasks", "完成任务赢取新的球");
Texts.Add("not_bought_yet_msg", "购买中国风主题包吗？");
Texts.Add("item_coneflower_name", "植物加农炮");
Texts.Add("score_total", "总计");
Texts.Add("mo_btn_restorepurchases", "重置购买");
Texts.Add("credits_eula", "最终用户许可协议");
Texts.Add("want_to_buy_coins_msg", "音符不够了！");
Texts.Add("credits_credits", "工作人员\r\n\r\n游戏创意\r\n\r\nClara and Paul Weiss\r\n\r\n\r\n\r\n游戏发布\r\n\r\nClara Weiss (海外)\r\n\r\n示例网络公司（中国）\r\n\r\n\r\n\r\nClara Weiss\r\n\r\n出品人   Clara Weiss\r\n\r\n项目负责人 Paul Weiss\r\n\r\n角色设计   Paul Weiss\r\n\r\n制片   Paul Weiss\r\n\r\n\r\nBellanor Entertainment GmbH\r\n\r\n项目负责人  \r\nErik Holm \r\nLukas Brand\r\n\r\n创意制作    Jonas Keller\r\n创意总监    Felix Roth\r\n艺术总监    Moritz Lang\r\n技术总监    Tobias Frey\r\n执行制作    Stefan Ott\r\n管理总监    Daniel Sauer\r\n\r\n程序开发\r\nJan Winter\r\nLaura Stein\r\nNiklas Hoff\r\nLeon Graf\r\n\r\n游戏设计\r\nFelix Roth\r\nSven Adler\r\nMark Busch\r\n\r\n2D艺术\r\nMoritz Lang\r\nLena Kurz\r\nBen Ahrens\r\n\r\n3D和动画\r\nKai Moser\r\nTim Engel\r\n\r\n美工\r\nRalf Jung\r\n\r\n质量控制\r\nUwe Lorenz\r\n\r\n音乐设计\r\nExample Sound Studio\r\n\r\n其他音效和视频编辑\r\nOlaf Pohl\r\n\r\n\r\n法律\r\nExample Legal Partners, Munich\r\n\r\n测试\r\nMaria Seidel   Nils Seidel\r\nPetra Kuhn   Rolf Kuhn\r\n\r\n特别感谢\r\nSophie Seidel   Karl Seidel\r\n\r\n技术支持 Unity3D\r\n\r\n\r\nhttp://www.game.example\r\n\r\n感谢您赏玩游戏！");
// Braced tokens such as {value} are stored as literal characters. The dictionary returns them
// untouched, so "到达夜晚{value}" comes back with the token still in it.
Texts.Add("mr_lbl_nights_reached", "到达夜晚{value}");
Texts.Add("ms_tab_coins", "金币");
Texts.Add("score_hdr", "总分");
Texts.Add("ms_hdr", "商店");
Texts.Add("item_berrybush_desc", "魔法浆果使小蚂蚱疯狂加速！同时可以得到奖励音符和萤火虫");
Texts.Add("mmh_clothes_chinaset", "中国风");
Texts.Add("day_reached", "白天{value}");
Texts.Add("mmh_hdr", "我的跑酷");
Texts.Add("credits_legal", "狂奔的蚂蚱！\n\n{version}\n\n(c) 2013 Clara Weiss\n\n游戏狂奔的蚂蚱和游戏内的角色是\n\nClara and Paul Weiss\n\n注册商标，受国际版权法律保护。\n\nClara and Paul Weiss\n\n保留该游戏的所有权利\n\nwww.publisher.example\n\n客户服务\n\nsupport@publisher.example\n\n\n\n");
Texts.Add("item_coneflower_desc", "植物加农炮把小蚂蚱发射到高空！在天上可以得到奖励音符和萤火虫");
Texts.Add("mmh_ball_level", "关卡{value}");
// A bracketed six-digit hex code opens a span that [-] closes. Both markers and the {value} and
// {param} tokens stay in the returned string. This is the only entry with a {param} token.
Texts.Add("tsk_desc_collect", "一次跑酷收集[ff0000]{value} {param}[-]!");
Texts.Add("night_reached", "夜晚{value}");
Texts.Add("tsk_param_coin", "金币");
Texts.Add("gen_txt_purchasesuccess", "购买成功");
Texts.Add("ms_tab_sets", "场景");
Texts.Add("tsk_param_firefly", "萤火虫");
Texts.Add("mhp_hdr_movement", "尽力向远处跑！");
Texts.Add("tsk_desc_fevermodeduration", "保持[ff0000]狂热模式{value}秒[-]！");
Texts.Add("mh_hdr", "个人最高得分");
Texts.Add("mhp_txt_fireflyinfo", "如果夜晚没有亮光，游戏就会结束！");
Texts.Add("credits_privacy", "隐私策略");
Texts.Add("tsk_btn_txt", "解锁");
Texts.Add("tsk_desc_scorereached", "一次跑酷获得[ff0000]{value}点[-]!");
Texts.Add("mms_btn_buynotes", "购买");
Texts.Add("mg_lbl_revive", "更多亮光！");
Texts.Add("mo_btn_german", "德文");
Texts.Add("mo_btn_language", "语言");
Texts.Add("tsk_desc_nightscompleted", "到达[ff0000]夜晚{value}[-]!");
Texts.Add("mms_ms_desc", "激活魔法植物");
Texts.Add("tsk_desc_overalljumpduration", "一次奔跑中有[ff0000]{value}秒在空中[-]！");
Texts.Add("mo_btn_help", "帮助");
Texts.Add("item_berrybush_name", "草莓树");
Texts.Add("mo_btn_moregames", "?More Games?");
Texts.Add("mmh_tab_clothes", "衣服");
Texts.Add("mr_lbl_notes_collected", "收集了{value}音符");
Texts.Add("gen_yuan", "元");
Texts.Add("tsk_param_note", "金色音符");
Texts.Add("item_curlystaff_name", "曲茎");
Texts.Add("tsk_desc_dayscompleted", "到达[ff0000]白天{value}[-]!");
Texts.Add("not_enough_coins_msg", "音符不够了！");
Texts.Add("tsk_desc_runduration", "达成一次[ff0000]{value}分钟的奔跑[-]!");
Texts.Add("mhp_hold", "按下");
Texts.Add("mms_ls_desc", "关卡");
Texts.Add("iap_coinmultiplier_desc", "收集双倍音符");
Texts.Add("gen_txt_purchasecanceled", "已经取消购买");
Texts.Add("gen_rmb", "¥￥");
Texts.Add("mmh_tab_balls", "球");
Texts.Add("item_curlystaff_desc", "点击曲茎会使你跳向高空！这样你可以得到奖励音符和萤火虫");
Texts.Add("tsk_param_double_note", "金色双音符");
Texts.Add("tsk_desc_fevermodestarted", "一次跑酷开始[ff0000]{value}次狂热模式[-]!");
Texts.Add("mo_btn_english", "English");
Texts.Add("tsk_desc_jumpduration", "来一次 [ff0000]{value}秒的跳跃[-]！");
Texts.Add("mhp_hdr_collectfireflies", "收集");
Texts.Add("loading_desc", "载入…");
		}
	} 
}
