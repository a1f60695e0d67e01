/*
 * Gates admin pages by the "view" query value. DO looks the value up in a series of static
 * page-name lists and either returns, which lets the request go on, or calls Msg, which replaces
 * the response with an auto-submitting form that carries a denial message to the message view. The
 * lists are checked in a fixed order and the first match decides, so a name listed twice is
 * governed by its earliest list. Names in pubpage and throughA always pass. Each remaining list
 * either passes or denies as a group, and a name found in no list gets a generic denial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Configuration;
using System.Web;

namespace Sysarex
{
    /// <summary>
    /// Every member is static, so the lists are built once, when the type is first used, and are
    /// shared by all requests.
    /// </summary>
    public static class Agreed
    {
        /// <summary>
        /// Each member has its own bit, so members combine with | into one value and can be tested
        /// with &amp;.
        /// </summary>
        [Flags]
        private enum Module
        {
            Basis = 0x0001,
            CP = 0x0002,
            SJ = 0x0004,
            LT = 0x0008,
            GW = 0x0010,
            HF = 0x0020,
            SC = 0x0040,
            QT = 0x0080,
            TG = 0x0100,
            VT = 0x0200
        }

        /// <summary>
        /// Combines Basis, CP, SJ and GW: 0x0001 | 0x0002 | 0x0004 | 0x0010 gives 0x0017.
        /// </summary>
        private const Module ThroughVer = Module.Basis | Module.CP | Module.SJ | Module.GW;
            
        /// <summary>
        /// C# const values are copied into any assembly that reads them when it is compiled, so
        /// changing one needs those callers rebuilt.
        /// </summary>
        public const string name = "已授权";
        public const string dateTime = "2017年7月12日";
        public const bool IsThrough = true;
        public const bool IsFree = true;

        /// <summary>
        /// Meant to run before a page renders. Returning without calling Msg leaves the request
        /// untouched, while Msg discards the page output and ends the response.
        /// </summary>
        public static void DO(HttpContext context)
        {
            string WView = context.Request.QueryString["view"];
            // message and startpage_index are public so that the denial form's target and its
            // callback page are never blocked themselves; otherwise a denial would lead to another
            // denial.
            foreach (string page in pubpage)
            {
                if (page == WView)
                    return;
            }
            // Contains compares exact, case-sensitive text, so a view that differs only in case
            // misses this list and goes on to the later checks. A match here leaves the empty
            // branch and ends the method, which allows the page.
            if (throughA.Contains(WView))
            {
            }
            else
            {
                // Upper-casing both sides makes these matches case-insensitive. For example,
                // "SJ_sjmanager" and "sj_SJManager" both become "SJ_SJMANAGER".
                foreach (string item in throughTG)
                {
                    if (item.ToUpper() == WView.ToUpper())
                    {
                        return;
                    }
                }
                // tg_neifa, tg_neiguan and tg_neibang are in both throughB and throughTG, and both
                // lists allow them.
                foreach (string item in throughB)
                {
                    if (item.ToUpper() == WView.ToUpper())
                    {
                        return;
                    }
                }
                foreach (string item in throughC)
                {
                    if (item.ToUpper() == WView.ToUpper())
                    {
                        return;
                    }
                }
                // First refusing list: a match gets the message saying the licence lacks this
                // module.
                foreach (string item in throughD)
                {
                    if (item.ToUpper() == WView.ToUpper())
                    {
                        Msg("您使用的授权不包含该模块,请重新申请!", context);
                        return;
                    }
                }
                foreach (string item in throughF)
                {
                    if (item.ToUpper() == WView.ToUpper())
                    {
                        Msg("您使用的授权不包含该模块,请重新申请!", context);
                        return;
                    }
                }
                foreach (string item in throughH)
                {
                    if (item.ToUpper() == WView.ToUpper())
                    {
                        return;
                    }
                }
                foreach (string item in throughE)
                {
                    if (item.ToUpper() == WView.ToUpper())
                    {
                        return;
                    }
                }
                foreach (string item in throughG)
                {
                    if (item.ToUpper() == WView.ToUpper())
                    {
                        Msg("您使用的授权不包含该模块,请重新申请!", context);
                        return;
                    }
                }

                foreach (string item in throughQT)
                {
                    if (item.ToUpper() == WView.ToUpper())
                    {
                        Msg("您使用的授权不包含该模块,请重新申请!", context);
                        return;
                    }
                }

                foreach (string item in throughTG)
                {
                    if (item.ToUpper() == WView.ToUpper())
                    {
                        Msg("您使用的授权不包含该模块,请重新申请!", context);
                        return;
                    }
                }
                foreach (string item in throughV)
                {
                    if (item.ToUpper() == WView.ToUpper())
                    {
                        Msg("您使用的授权不包含该模块,请重新申请!", context);
                        return;
                    }
                }
                // Reached only when the name is in none of the lists. This message speaks of a
                // missing function permission rather than a missing module.
                Msg("您使用的授权不包含该功能使用权限,请重新申请!", context);
            }
        }

        /// <summary>
        /// Sends the user to the message view by having the browser post a hidden form instead of
        /// redirecting, so the text travels in the request body.
        /// </summary>
        static void Msg(string msg, HttpContext context)
        {
            // Non-ASCII characters, such as the Chinese message text, become percent escapes, so
            // the hidden field carries the encoded form inside its single-quoted value.
            string url = context.Server.UrlEncode(msg);
            StringBuilder sb = new StringBuilder();
            sb.Append("<form action='master.aspx?view=message' name='msgform' id='msgform' method='post'>");
            sb.Append("<input type='hidden' name='msg' value='" + url + "' />");
            // The callback points at startpage_index, which is in pubpage, so following it is
            // never refused.
            sb.Append("<input type='hidden' name='callback' value='master.aspx?view=startpage_index' />");
            sb.Append("<input type='hidden' name='icon' value='alert' />");
            sb.Append("<input type='hidden' name='auto' value='false' />");
            sb.Append("</form>");
            // The script submits the form as soon as the browser reaches it, so the user lands on
            // the message view without clicking.
            sb.Append("<script>document.forms['msgform'].submit()</script>");
            // Clear drops any output already buffered for this request so only the form is sent.
            // End then flushes it and stops the rest of the page from running.
            context.Response.Clear();
            context.Response.Write(sb.ToString());
            context.Response.End();
        }

        /// <summary>
        /// Entries are host names, bare addresses and address:port forms. Some entries repeat,
        /// which does not change the result of a Contains lookup.
        /// </summary>
        static List<string> domain = new List<string>
        {
"alpha-games.example","www.alpha-games.example","web.alpha-games.example","yeyou.alpha-games.example","test.alpha-games.example","wan.alpha-games.example","203.0.113.10","203.0.113.10:80","203.0.113.10:801","203.0.113.10:802","www.beta-games.example","beta-games.example","test.beta-games.example","3.beta-games.example","www.gamma-games.example","gamma-games.example","test.gamma-games.example","3.gamma-games.example","www.delta-games.example","delta-games.example","test.delta-games.example","3.delta-games.example","yy.delta-games.example","www.epsilon-games.example","epsilon-games.example","xin.epsilon-games.example","3.epsilon-games.example","test.epsilon-games.example","zeta-games.example","www.zeta-games.example","test.zeta-games.example","3.zeta-games.example","203.0.113.11","203.0.113.11:80","203.0.113.11:801","203.0.113.11:802","203.0.113.11:803","203.0.113.11:804","gly.eta-games.example","game.theta-games.example","203.0.113.12:801","203.0.113.12:802","203.0.113.12","203.0.113.12:80","203.0.113.13:803","203.0.113.13:804","203.0.113.13:805","203.0.113.13:806","203.0.113.14:803","203.0.113.14:804","203.0.113.14:805","203.0.113.14:806","127.0.0.1:801","127.0.0.1:802","127.0.0.1","127.0.0.1:80","203.0.113.13:803","203.0.113.13:804","203.0.113.13:805","203.0.113.13:806","203.0.113.15:60528","203.0.113.15:803","xy009.iota-games-cn.example","xy009.iota-games.example","203.0.113.16:801","203.0.113.16:802","203.0.113.16","203.0.113.16:80","kappa-games.example","www.kappa-games.example","lambda-games.example","www.lambda-games.example","mu-games.example","www.mu-games.example","xy001.iota-games-cn.example","xy002.iota-games-cn.example","xy003.iota-games-cn.example","xy004.iota-games-cn.example","xy005.iota-games-cn.example","xy006.iota-games-cn.example","xy007.iota-games-cn.example","xy008.iota-games-cn.example","xy009.iota-games-cn.example","xy010.iota-games-cn.example","xy011.iota-games-cn.example","xy012.iota-games-cn.example","xy013.iota-games-cn.example","xy014.iota-games-cn.example","xy015.iota-games-cn.example","xy016.iota-games-cn.example","xy017.iota-games-cn.example","xy018.iota-games-cn.example","xy019.iota-games-cn.example","xy020.iota-games-cn.example","xy001.iota-games.example","xy002.iota-games.example","xy003.iota-games.example","xy004.iota-games.example","xy005.iota-games.example","xy006.iota-games.example","xy007.iota-games.example","xy008.iota-games.example","xy009.iota-games.example","xy010.iota-games.example","xy011.iota-games.example","xy012.iota-games.example","xy013.iota-games.example","xy014.iota-games.example","xy015.iota-games.example","xy016.iota-games.example","xy017.iota-games.example","xy018.iota-games.example","xy019.iota-games.example","xy020.iota-games.example","xin.iota-games-cn.example","xin.iota-games.example","ht.iota-games-cn.example","ht.iota-games.example","203.0.113.17:801","xy009.iota-games-cn.example","iota-games-cn.example","test.iota-games.example","test.iota-games-cn.example","3.iota-games.example","iota-games.example","www.iota-games.example",
 "localhost:6845","localhost:3626", "localhost", "localhost:80", "203.0.113.17:9999",
 "192.168.1.205",
 "localhost:3263",
 "localhost",
 "localhost:8067",
 "203.0.113.17:9999",
 "192.168.1.205",
        };
 
        /// <summary>
        /// Matched with == before any other check, so these names need exact case.
        /// </summary>
        static List<string> pubpage = new List<string>
        {"startpage_index","system_about","message"};

        /// <summary>
        /// Allowed outright. connect_paytepe is also in throughF, but this list is checked first,
        /// so that page passes.
        /// </summary>
        static List<string> throughA = new List<string>
            {     "news_hzslider", "connect_paytepe","game_xinka","game_gamecha","game_xinkajilu","game_xinkaling","game_xinkamessage","game_daohang","system_static","news_GPstyle","orders_allconfig","user_adminpassword","orders_compensationsta","system_anquan","orders_stainformation","orders_compensation265G","user_QQlogin","orders_exchange","game_gamepaytype","system_nav"
                    ,"user_discuz","system_safety","system_smsconfig","orders_information","orders_orderlog","user_permissions","user_password","user_edit","user_userLog","user_userLogCha","news_edit","game_manageserver","game_giftdeil","system_recycle","system_runtimelog","system_config","system_backup","system_pageconfig","user_information","game_appendgame","game_appendserver","game_managegame","game_giftinput","game_gifmanage","game_giftlog","game_appendport","news_append","news_manage","news_category","news_slider","news_sedit","news_helplink","user_groupmanage","user_manage","user_usercheck","user_userregconfig","user_mallconfig","user_scoreconfig","user_vippremium","user_vipbeforjoin","user_mailconfig","user_mailtemplate","orders_ordermanage","orders_gameordermanager","orders_stationOrderManager","orders_compensation","orders_compensationpl","orders_config","orders_paytypeconfig","orders_premium"
                    ,"orders_payconfig","user_sendemail","vip_vipjj","vip_vipjy","vip_viptq","vip_slider"
        };

        /// <summary>
        /// tg_ and cpx_ pages that DO lets through.
        /// </summary>
        static List<string> throughB = new List<string>()
        {
            "tg_neibang","tg_neifapi","tg_neiguan","tg_neifa","cpx_lianjiesheng","cpx_tgymManager","cpx_ConfigAppend","cpx_ConfigAppends","cpx_ConfigAppendg","cpx_Verify","cpx_RechargeBl","cpx_tgczcx","cpx_tgyhcx","cpx_spreaduser","cpx_rechargeuser","cpx_shengcheng","cpx_guanli","cpx_BbwCpl"
        };

        /// <summary>
        /// Allowed when first checked in DO. A later loop over this same list would refuse a match,
        /// but the first loop returns before it is reached.
        /// </summary>
        static List<string> throughTG = new List<string>()
        {
            "tg_lianjiesheng","tg_tgymManager","tg_ConfigAppend","tg_ConfigAppends","tg_ConfigAppendg","tg_Verify","tg_RechargeBl","tg_gongzi","tg_tgczcx","tg_tgtj","tg_tgyhcx","tg_spreaduser","tg_rechargeuser","tg_shengcheng","tg_guanli","tg_neifa","tg_neiguan","tg_neibang"
        };

        /// <summary>
        /// sj_ pages, all allowed.
        /// </summary>
        static List<string> throughC = new List<string>()
        {
            "sj_SJManager","sj_zcyhqxtDay","sj_tgtu","sj_tgtuy","sj_tgtuj","sj_tgtujy","sj_zcyhqxtMonth","sj_zcyhqxtYear","sj_zcczqxtDay","sj_zcczqxtMonth","sj_zcczqxtYear","sj_yhzhlqxtDay","sj_yhzhlqxtMonth","sj_yhzhlqxtYear","sj_yhlsl","sj_yhffl","sj_arupDay","sj_arupMonth","sj_arupYear"
        };

        /// <summary>
        /// kefu_ and bbs_ pages, all refused with the module message.
        /// </summary>
        static List<string> throughD = new List<string>()
        {
            "kefu_list","bbs_addsilde","bbs_news","bbs_addjy","bbs_addbz","bbs_bankuaimanger","bbs_addbk","bbs_huitie","bbs_edit","kefu_huifu"
        };

        /// <summary>
        /// offical_ pages, allowed.
        /// </summary>
        static List<string> throughE = new List<string>()
        {
            "offical_newsedit","offical_editOffical","offical_newsmanage","offical_news","offical_manage","offical_append"
        };

        /// <summary>
        /// huodong_ pages, allowed.
        /// </summary>
        static List<string> throughH = new List<string>()
        {
            "huodong_appadd","huodong_manage","huodong_edit","huodong_sliders"
        };

        /// <summary>
        /// connect_ pages, refused, except connect_paytepe, which throughA has already allowed.
        /// </summary>
        static List<string> throughF = new List<string>()
        {
            "connect_MoreOrder","connect_MoreLog","connect_moremerchants","connect_order","connect_log","connect_cllist","connect_merchants","connect_paytepe","connect_postuser","connect_create","connect_clgame"
        };

        /// <summary>
        /// Entries mix "shopManage_" and "shopmanage_" spellings. Because matching upper-cases both
        /// sides, either spelling in the query matches. All are refused.
        /// </summary>
        static List<string> throughG = new List<string>()
        {
            "shopManage_append","shopManage_appendv","shopManage_addnews","shopManage_manage","shopManage_managev","shopManage_category","shopManage_order","shopManage_prize","shopManage_managenews","shopManage_random","shopManage_pageconfig","shopmanage_edit","shopmanage_xq","shopmanage_adjust", "shopmanage_rename","shopmanage_addchild", "shopmanage_orderxq","shopmanage_select2", "shopmanage_select1", "shopmanage_selectprize2", "shopmanage_selectprize1","shopmanage_editnews"
        };

        /// <summary>
        /// Entries mix "QT_" and "qt_" prefixes, which case-insensitive matching treats alike. All
        /// are refused.
        /// </summary>
        static List<string> throughQT = new List<string>
        {
            "QT_searchcoin", "QT_duihuan", "QT_starts", "qt_addgolds", "qt_slider", "QT_config","qt_roomlist","qt_roomedit","qt_rooms", "QT_appendServer", "QT_edits", "QT_manage", "QT_append"
        };

        /// <summary>
        /// votes_ pages, all refused with the module message.
        /// </summary>
        static List<string> throughV = new List<string>
        {
            "votes_addphoto", "votes_sliders", "votes_managephoto", "votes_rules", "votes_editphoto", "votes_votesxq"
        };
    }
}
