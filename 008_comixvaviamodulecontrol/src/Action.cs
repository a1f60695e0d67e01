/*
 * Runs the back-office commands that an administrator page posts as form fields, and sends a
 * plain-text reply. EngAction takes the form through sdk.Form. Every command except adminlogin
 * must pass Admin.Permissions, and a request that carries the sig marker must also match the
 * sign_login_key security code. A non-empty sys_all_payconfig field is handled before any command.
 * Otherwise the cmd value picks one switch case, which usually builds a new business object, hands
 * it the form or the whole HttpContext, and keeps its string reply; "200" is the success reply
 * throughout. The reply is written once after the switch, while early exits write their own text
 * and return. Exceptions are logged and answered with a short text.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Web;
using System.Data.SqlClient;
using com.ixvavia.database;
using com.ixvavia.business.View;
using com.ixvavia.official;
using com.ixvavia.business.Control;
using com.ixvavia.business.connect;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Article;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.View.Huodong;
using com.ixvavia.business.View.Sociaty;
using com.ixvavia.business.View.BBS;
using com.ixvavia.business.QT;
using com.ixvavia.modulecontrol.Staticpage;
namespace com.ixvavia.modulecontrol
{
	/// <summary>
	/// Declares no fields, so every request takes its state only from the HttpContext passed to
	/// EngAction.
	/// </summary>
	public class Action
	{
		/// <summary>
		/// Returns nothing to its caller. Every outcome, including refusals and caught exceptions,
		/// is written as text to contxt.Response, so the calling page must read the response body,
		/// normally checking it for "200".
		/// </summary>
		public void EngAction(HttpContext contxt)
		{/// <summary>
		/// 系统设置相关操作
		/// </summary>
		/// <remarks>
		/// 执行系统设置相关操作
		///		EngAction(HttpContext contxt)
		///	其中，contxt 是一个管道，可以提取到用户的请求内容，另外也可以由此回复请求,因此，使用到httpcontext文件，需要引入System.Web
		/// </remarks>
		try{
		// Most checks and cases read NewForm. The huodong cases, tg_neibang, the delete-room and
		// delete-game cases, and every case given contxt read contxt.Request themselves, so they
		// see the raw request and not the result of sdk.Form.
		NameValueCollection NewForm =sdk.Form( contxt.Request.Form);
		// The reply buffer starts empty, so a case that never assigns it, such as xy_daotu, sends
		// an empty body and not "200".
		string str="";
			// Locks on this Action instance, so concurrent calls made on the same instance run one
			// at a time; separate instances do not block each other.
			lock (this)
            {
               str = "";
				// Cmd is null when the form has no cmd field. Null is not equal to "adminlogin",
				// so it still goes through the permission check, and a null switch value matches
				// no case label and lands in default.
				string Cmd =NewForm["cmd"];
			
				// Only the login command skips the permission check, so a user without a session
				// can still reach the adminlogin case.
				if(Cmd !="adminlogin")
				{
						// Permissions returns "200" when the command is allowed. Any other string
						// is sent back unchanged as the whole reply, and nothing further runs.
						string Permission=com.ixvavia.business.View.Account.Administrator.Admin.Permissions(Cmd);
						if(Permission!="200")
						{
							contxt.Response.Write(Permission);
							return;
						}
				}
                // The security-code check runs only when the sig field holds the literal text
                // sign_login_key. When the submitted code matches the sign_login_key setting,
                // control falls through to the pay-config test and the switch.
                if (NewForm["sig"] == "sign_login_key")
                {
                    com.ixvavia.business.Control.Rules _r = new com.ixvavia.business.Control.Rules();
                    if (app.Setting("sign_login_key") != NewForm["sign_login_key"])
                    {
                        // _other is the failure count that GetErrorCount reports for the
                        // rules_sign_code_count key. It is compared with the configured limit
                        // before anything is counted for this attempt.
                        int _other = _r.GetErrorCount("rules_sign_code_count");
                        // _own is the allowed number of failures, taken as an int from the
                        // rules_sign_code_count setting. With a limit of 5 and 5 recorded
                        // failures, the reply is the pause message containing 5.
                        int _own = XY.ToInt(app.Setting("rules_sign_code_count"));
                        if (_other >= _own)
                        {
                            str = "输入错误超过" + _own + "次,暂停您的交互";
                            contxt.Response.Write(str);
                            return;
                        }
                        // The value returned by ErrorCount for the key picks the reply. Below 1
                        // gives the pause message. Otherwise the remaining chances are _own minus
                        // that value: a limit of 5 and a return of 2 reports 3 chances. All three
                        // branches return, so a wrong code never reaches the switch.
                        _other = _r.ErrorCount("rules_sign_code_count");
                        if (_other < 1)
                        {
                            str = "安全码输入错误,系统暂停与您的交互";
                            contxt.Response.Write(str);
                            return;
                        }
                        else
                        {
                            str = "安全码错误,还有" + (_own - _other) + "次机会";
                            contxt.Response.Write(str);
                            return;
                        }

                    }
                }
				// A non-empty sys_all_payconfig field wins over whatever cmd says. The full form
				// goes to PayAllConfig.Config and the reply is "200" without inspecting anything
				// from Config. This test runs after the permission check, so it uses the
				// permission of the cmd that was sent with it.
				if(NewForm["sys_all_payconfig"]!=null && NewForm["sys_all_payconfig"]!="") 
				{
					PayAllConfig _paycfg=new PayAllConfig();
					_paycfg.Config(NewForm);
					contxt.Response.Write("200");
					return;
				}
				
			
            // Each case leaves its reply in str, and a single Response.Write after the switch
            // sends it. A case must therefore not write to the response itself unless it accepts
            // that str is written after its output.
            switch (Cmd)
            {
            	// StaticManage gets the whole context and not the form, so it reads its own
            	// parameters from the request.
            	case "staticpage":
            		str=new StaticManage().DoStatic(contxt);
            		break;
                case "cent_pay_type":
                    {
                        str = new cUser().SetPayType(NewForm);
                        break;

                    }
                case "connect_startmerchants":
                    {
                        str = new cUser().StartCUser(NewForm);
                        break;
                    }
                case "connect_stopmerchants":
                    {
                        str = new cUser().StopCUser(NewForm);
                        break;
                    }
                case "cllist_del":
                    {
                        str = new com.ixvavia.business.connect.CfServers().Del(NewForm);
                        break;
                    }
                case "cllist_start":
                    {
                        str = new com.ixvavia.business.connect.CfServers().Start(NewForm);
                        break;
                    }
                case "cllist_stop":
                    {
                        str = new com.ixvavia.business.connect.CfServers().Stop(NewForm);
                        break;
                    }

                // Cerate is called under that spelling on both cGame and cUser.
                case "cent_clgame":
                    {
                        str = new cGame().Cerate(NewForm);
                        break;
                    }
                case "cent_create_account":
                    {
                        str = new cUser().Cerate(NewForm);
                        break;
                    }
                case "nav"://添加新导航
                    {
                        str = new com.ixvavia.business.nav().AddNav(NewForm);
                        break;
                    }
                case "nav_edit"://修改导航信息
                    {
                        str = new com.ixvavia.business.nav().UpdateNav(NewForm);
                        break;
                    }
                case "isshowvip"://vip下载页面,vip则必须配置，
                    {
                        str = new com.ixvavia.business.VIP().UpdateVip(NewForm);
                        break;

                    }
                // An empty or missing sys_db_backdir field stops here with a prompt, and no backup
                // runs.
                case "backupsql_system":
                    string backdir = NewForm["sys_db_backdir"];
                    if (string.IsNullOrEmpty(backdir))
                    {
                        str = "请填写备份目录";
                        break;
                    }
                    // Backup returning -10 produces the database-not-found message, and any other
                    // value is reported as "200". The directory is still passed to app.Setting
                    // afterwards in both outcomes, so a failed attempt also records the directory
                    // that was entered.
                    int _backdir = new General().Backup(backdir);
                    if (_backdir == -10)
                        str = "未找到备份数据库,请先确定已经连接到数据库";
                    else str = "200";
                    app.Setting("sys_db_backdir", backdir);
                    break;
                // Zips the site root, found through MapPath("/"), into /upload/data/. That folder
                // is created first when absent. The archive name is XY.NowTime in the
                // yyyy_MM_dd_HH_mm_ss pattern followed by .config. Any exception is caught here,
                // and its message becomes the reply instead of reaching the outer handlers.
                case "backup_system":
                    try
                    {
                        string path = contxt.Server.MapPath("/upload/data/");
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        com.ixvavia.system.ZipHelper.BFSystem zipper = new com.ixvavia.system.ZipHelper.BFSystem();
                        zipper.ZipFile(contxt.Server.MapPath("/"), path + XY.NowTime.ToString("yyyy_MM_dd_HH_mm_ss") + ".config");
                        str = "200";
                    }
                    catch (System.Exception ex)
                    {
                        str = ex.Message;

                    }
                    break;
                case "off_addoffical_temp_edit":
                    str = new com.ixvavia.official.method.ff_official_Create().TempEdit(NewForm);
                    break;
                // Passes only the evid field to DeleteNews. offical_delete uses the overload that
                // takes the whole form.
                case "offical_news_delete":
                    str = new com.ixvavia.official.method.ff_official_Create().DeleteNews(NewForm["evid"]);
                    break;
                case "off_addoffical":
                    str = new com.ixvavia.official.method.ff_official_Create().Create(NewForm);
                    break;
                // Three deletions run in order: the official site, then its news, then its config.
                // Each step runs only when the one before it returned "200", so str ends up
                // holding either the first reply that was not "200" or the result of DeleteConfig.
                case "offical_delete":
                    str = new com.ixvavia.official.method.ff_official_Create().DeleteOff(NewForm);
                    if (str == "200")
                    {
                        str = new com.ixvavia.official.method.ff_official_Create().DeleteNews(NewForm);
                        if (str == "200")
                            str = new com.ixvavia.official.method.ff_official_Create().DeleteConfig(NewForm);
                    }
                    break;
                case "offical_config3":
                    str = new com.ixvavia.official.method.ff_official_Create().AppendConfig(NewForm);
                    break;
                // Writes two key/value pairs for template tid in one call: k with v, and k1 with
                // v1.
                case "offical_config":
                    str = new com.ixvavia.official.method.ff_official_Create().AppendConfig(
                                   XY.ToInt(NewForm["tid"])
                                   , NewForm["k"]
                                   , NewForm["v"]
                                   , NewForm["k1"]
                                   , NewForm["v1"]
                                   );
                    break;
                case "official_website":
                    str = new com.ixvavia.official.method.ff_official_Create().AppendConfig(XY.ToInt(NewForm["tid"]), NewForm["keywordstitle"], NewForm["keywords"], NewForm["websitetitles"], NewForm["websitetitle"]);
                    if (str == "200")
                        str = new com.ixvavia.official.method.ff_official_Create().AppendConfig(XY.ToInt(NewForm["tid"]), NewForm["descriptiontitle"], NewForm["description"], NewForm["bodycolors"], NewForm["bodycolor"]);
                    break;

                // The four huodong cases receive contxt.Request.Form and not NewForm.
                case "huodong_sliders":
                    str = new com.ixvavia.business.View.Huodong.huodongs().SlidersAppend(contxt.Request.Form);
                    break;
                case "huodong_appadd":
                    str = new com.ixvavia.business.View.Huodong.huodongs().Append(contxt.Request.Form);
                    break;
                case "huodong_edits":
                    str = new com.ixvavia.business.View.Huodong.huodongs().Edits(contxt.Request.Form);
                    break;
                case "huodong_del":
                    str = new com.ixvavia.business.View.Huodong.huodongs().Delete(contxt.Request.Form);
                    break;
                case "offiacl_news_append":
                    str = new com.ixvavia.official.method.ff_official_Create().AppendNews(NewForm);
                    break;
                // The cache is cleared after UpdataNews whatever that call returned.
                case "offiacl_news_uppend":
                    str = new com.ixvavia.official.method.ff_official_Create().UpdataNews(NewForm);
                    XY.Cache.Clear();
                    break;
                case "offiacl_news_selide":
                    str = new com.ixvavia.official.method.ff_official_Create().AppendSlide(NewForm);
                    break;
                case "votes_delphoto":
                    str = new com.ixvavia.business.votes().DelP(NewForm);
                    break;
                // photo_add calls votes.Append, while editphoto calls AddPhotos.
                case "photo_add":
                    str = new com.ixvavia.business.votes().Append(NewForm);
                    break;
                case "editphoto":
                    str = new com.ixvavia.business.votes().AddPhotos(NewForm);
                    break;
                case "votes_deletep":
                    str = new com.ixvavia.business.votes().Delete(NewForm);
                    break;
                case "votes_rules":
                    str = new com.ixvavia.business.votes().VRules(NewForm);
                    break;
                case "votes_sliders":
                    str = new com.ixvavia.business.votes().AddSlides(NewForm);
                    break;
                case "deletes":
                    str = new com.ixvavia.business.votes().DeleteSliders(NewForm);
                    break;
                case "delnews":
                    str = new com.ixvavia.business.ShopArticle().Delete(NewForm);
                    break;
                case "newsedits":
                    str = new com.ixvavia.business.ShopArticle().Edits(NewForm);
                    break;
                case "appendnews":
                    str = new com.ixvavia.business.ShopArticle().Append(NewForm);
                    break;

                case "foot":
                    str = new com.ixvavia.business.scorearticle().AppendFoot(NewForm);
                    break;
                case "article":
                    str = new com.ixvavia.business.scorearticle().Append(NewForm);
                    break;
                // Vproduct_add and mall_add both end in product().Add with the same form.
                case "Vproduct_add":
                    str = new com.ixvavia.business.product().Add(NewForm);
                    break;
                // Every field except cmd is passed to app.Setting before AppendLogo runs, so the
                // settings are written even if AppendLogo later fails.
                case "shop_logo":
                    foreach (string k in NewForm.AllKeys)
                    {
                        if (k != "cmd")
                            app.Setting(k, NewForm[k]);
                    }
                    str = new com.ixvavia.business.shop.ShopSliders().AppendLogo(NewForm);
                    break;
                case "shop_slider":
                    str = new com.ixvavia.business.shop.ShopSliders().Append(NewForm);
                    break;
                case "prize_delAll":
                    str = new com.ixvavia.business.prize().Delete(NewForm);
                    break;
                case "cancelprize":
                    str = new com.ixvavia.business.prize().UpdatePrizeOrder(NewForm);
                    break;
                case "sendprize":
                    str = new com.ixvavia.business.prize().SendPrize(NewForm);
                    break;
                case "prize_add":
                    str = new com.ixvavia.business.prize().AddPrize(NewForm);
                    break;
                // prize_edit calls Add, not AddPrize, which prize_add uses.
                case "prize_edit":
                    str = new com.ixvavia.business.prize().Add(NewForm);
                    break;
                case "order_delAll":
                    str = new com.ixvavia.business.porder().Delete(NewForm);
                    break;
                case "cancel":
                    str = new com.ixvavia.business.porder().UpdateOrder1(NewForm);
                    break;
                case "send":
                    str = new com.ixvavia.business.porder().SendOrder(NewForm);
                    break;
                case "category_addchild":
                    str = new com.ixvavia.business.pCategory().AppendChild(NewForm);
                    break;
                case "category_rename":
                    str = new com.ixvavia.business.pCategory().Rename(NewForm);
                    break;
                case "product_appendcategory":
                    str = new com.ixvavia.business.pCategory().Append(NewForm);
                    break;
                case "deletePcategory":
                    str = new com.ixvavia.business.pCategory().Delete(NewForm);
                    break;
                case "mall_edits":
                    str = new com.ixvavia.business.product().Edits(NewForm);
                    break;
                case "mall_delAll":
                    str = new com.ixvavia.business.product().Delete(NewForm);
                    break;
                case "mall_TJAll":
                    str = new com.ixvavia.business.product().TJAll(NewForm);
                    break;
                case "mall_QxTJAll":
                    str = new com.ixvavia.business.product().QxTJAll(NewForm);
                    break;
                case "mallv_delSend": //加点数 彻底删除
                    str = new com.ixvavia.business.VitualProduct().DeleteV(NewForm);
                    break;
                case "mallv_del": //扣点数 移入回收站
                    str = new com.ixvavia.business.VitualProduct().DeleteAll(NewForm);
                    break;
                case "mallv_delbyname":
                    str = new com.ixvavia.business.VitualProduct().DeleteByName(NewForm);
                    break;
                case "mall_add":
                    str = new com.ixvavia.business.product().Add(NewForm);
                    break;
                case "gamepaytype":
                    str = new com.ixvavia.business.View.Games.Port().PayType(contxt);
                    break;
                // The user and admin password commands both call User_EngPassword with the full
                // context, so any difference between them has to come from the request itself.
                case "b_users_passwords":
                    str = new com.ixvavia.business.View.Account.Account().User_EngPassword(contxt);
                    break;
                case "b_adminusers_passwords":
                    str = new com.ixvavia.business.View.Account.Account().User_EngPassword(contxt);
                    break;
                case "cpl_reg_page":
                    str = new com.ixvavia.business.Control.CPEngine().EnginePage(contxt);
                    break;
                // Before Compensation runs, appends a timestamped line to a per-day log under
                // /upload/logs whose name follows the yyyy-MM-dd pattern. The line is written even
                // if Compensation then throws. If the logs folder does not exist, AppendAllText
                // throws a DirectoryNotFoundException, which is an IOException, so the reply
                // becomes "IO error" and Compensation never runs.
                case "compensation":
                    File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[1 :" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));
                    str = new com.ixvavia.business.View.Order.OrderManage().Compensation(contxt);
                    break;
                case "compensationsta":
                    str = new com.ixvavia.business.View.Order.OrderManage().CompensationSta(contxt);
                    break;
                case "user_edit":
                    str = new com.ixvavia.business.View.Account.Account().EditUser(NewForm);
                    break;

                // Links share the generic View namespace, unlike the per-area classes used by the
                // other cases.
                case "station_href":
                    str = new com.ixvavia.business.View.Links().Append(NewForm);
                    break;
                case "station_delelink":
                    str = new com.ixvavia.business.View.Links().Delete(NewForm);
                    break;

                //系统设置分页开始
                case "sys_config_setting":
                    // Passes each submitted field except cmd to app.Setting under its own name and
                    // replies "200" without checking any value. system_anquan below behaves the
                    // same way.
                    foreach (string k in NewForm.AllKeys)
                    {
                        if (k != "cmd")
                            app.Setting(k, NewForm[k]);
                    }
                    str = "200";
                    break;
                case "system_anquan":
                    foreach (string k in NewForm.AllKeys)
                    {
                        if (k != "cmd")
                            app.Setting(k, NewForm[k]);
                    }
                    str = "200";
                    break;
                //系统设置分页结束

                //轮播分页开始
                case "news_slider":
                    // Several commands share Sliders methods. station_slider and vip_huandeng both
                    // call Append, and vip_delhuandeng and station_deleteslider both call Delete.
                    str = new Sliders().NewsAppend(NewForm);
                    break;
                case "station_slider":
                    str = new Sliders().Append(NewForm);
                    break;
                case "station_GPstyle":
                    str = new Sliders().GPstyleAppend(NewForm);
                    break;
                case "vip_huandeng":
                    str = new Sliders().Append(NewForm);
                    break;
                case "vip_delhuandeng":
                    str = new Sliders().Delete(NewForm);
                    break;

                //游戏分页开始
                case "station_deleteslider":
                    str = new Sliders().Delete(NewForm);
                    break;
                // Ports are added from the form, while gamepaytype gives Port the whole context.
                case "appendports":
                    str = new com.ixvavia.business.View.Games.Port().Append(NewForm);
                    break;



                case "news_append":
                    str = new com.ixvavia.business.View.Article.Articles().Append(NewForm);
                    break;
                case "news_edits":
                    str = new com.ixvavia.business.View.Article.Articles().Edits(NewForm);
                    break;
                // news_sedit goes to Sliders.Edits and not to Articles, despite the news prefix.
                case "news_sedit":
                    str = new Sliders().Edits(NewForm);
                    break;
                case "station_delenews":
                    str = new com.ixvavia.business.View.Article.Articles().Delete(NewForm);
                    break;
                case "deletecategory":
                    str = new com.ixvavia.business.View.Article.ArticleGroup().Delete(NewForm);
                    break;
                case "news_appendcategory":
                    str = new com.ixvavia.business.View.Article.ArticleGroup().Append(NewForm);
                    break;
                //新闻操作结束
                //邮件操作
                case "sendemail":
                    // The reply is whatever SendEMail returns.
                    str = new com.ixvavia.business.SendMail().SendEMail(NewForm);
                    break;
			
				//各面分页邮箱&FTP设置
                case "sys_all_config":
                    // Like sys_config_setting, this writes every field except cmd through
                    // app.Setting and sets "200" before the optional VIP update. The reply stays
                    // "200" even if that update is skipped.
                    foreach (string k in NewForm.AllKeys)
                    {
                        if (k != "cmd")
                            app.Setting(k, NewForm[k]);
                    }
                    str = "200";
                    // The VIP update is attempted only when the first of the nine befor_vip_join
                    // fields is present.
                    if (NewForm["befor_vip_join1"] != null)//VIP界面有VIP加分功能
                    {
                        string[] vipValues = new string[9];
                        bool vipValid = true;
                        // Parses befor_vip_join1 to befor_vip_join9 in order. The first value that
                        // fails to parse, including a missing field because TryParse returns false
                        // for null, clears vipValid and stops the loop, so either all nine values
                        // are used or none.
                        for (int i = 0; i < vipValues.Length; i++)
                        {
                            decimal vipValue;
                            // NumberStyles.Number with the invariant culture accepts a sign, a '.'
                            // decimal point and ',' group separators. For example, "1,000.5"
                            // parses to 1000.5, while "abc" or "1.000,5" fails.
                            if (!decimal.TryParse(NewForm["befor_vip_join" + (i + 1)], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out vipValue))
                            {
                                vipValid = false;
                                break;
                            }
                            // Each value is written back in invariant form, so the SQL text gets a
                            // plain number: "1,000.5" becomes "1000.5" and "+3" becomes "3".
                            vipValues[i] = vipValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                        if (vipValid)
                        {
                            // Builds one UPDATE that sets vip1 to vip9 on the youxi_tequan row
                            // whose id is 2, from the nine values in order.
                            string vipjinfu = "update youxi_tequan set vip1=" + vipValues[0] + ", vip2=" + vipValues[1] + ", vip3=" + vipValues[2] + ", vip4=" + vipValues[3] + ", vip5=" + vipValues[4] + ", vip6=" + vipValues[5] + ", vip7=" + vipValues[6] + ", vip8=" + vipValues[7] + ", vip9=" + vipValues[8] + " where id=" + 2 + "";
                            string j = new com.ixvavia.business.View.Sociaty.Append().vipJinfu(vipjinfu);
                        }

                    }
                    // The log entry is written on every sys_all_config request, whether or not the
                    // VIP update ran. MSG-0096 is filled with the current admin account and the
                    // MSG-0145 text, which is passed twice.
                    string logType = Lng.Lang("MSG-0145");
                    //系统参数结构更改后的日志记录
                    string logDescription = Lng.Lang("MSG-0096", com.ixvavia.business.View.Account.Administrator.Admin.Account, logType, logType);

                    com.ixvavia.business.Log.Warning(logDescription);
                    break;

            	// testsmsport passes the form to SMS.Send, and sms_port_setting passes it to
            	// SMS.Setting.
            	case "testsmsport":
                    str = new com.ixvavia.business.Control.SMS().Send(NewForm);
                    break;
                case "sms_port_setting":
                    str = new com.ixvavia.business.Control.SMS().Setting(NewForm);
                    break;
                //管理用户
                case "newgroup":
                    str = new com.ixvavia.business.View.Account.GroupManage().Append(NewForm);
                    break;
                case "user_checkuser":
                    str = new com.ixvavia.business.View.Account.Account().CheckUser(NewForm);
                    break;
                // The cache is cleared after DeleteUser whatever it returned.
                case "user_deleteuser":
                    str = new com.ixvavia.business.View.Account.Account().DeleteUser(NewForm);
                    XY.Cache.Clear();
                    break;
                case "deletegroup":
                    // Only the gpid field, converted to an int, reaches Delete. deleteserver
                    // treats sid the same way.
                    str = new com.ixvavia.business.View.Account.GroupManage().Delete(XY.ToInt(NewForm["gpid"]));
                    break;
                case "groupauthority":
                    str = new com.ixvavia.business.View.Account.GroupManage().AuthorityManage(NewForm);
                    break;
                case "BbwCPL":
                    str = new com.ixvavia.business.View.CPL.CPL().Append(NewForm);
                    break;
                //管理用户

                //游戏管理
                case "appendserver":
                    str = new com.ixvavia.business.View.Games.Server().Append(NewForm);
                    break;
                case "deleteserver":
                    str = new com.ixvavia.business.View.Games.Server().Delete(XY.ToInt(NewForm["sid"]));
                    break;
                case "server_update":
                    str = new com.ixvavia.business.View.Games.Server().UpdateAll(NewForm);
                    break;
                case "editserver":
                    str = new com.ixvavia.business.View.Games.Server().EditServer(NewForm);
                    break;


                case "deletegame":
                    str = new com.ixvavia.business.View.Games.Game().Delete(NewForm["gid"]);
                    break;
                case "editgame":
                    str = new com.ixvavia.business.View.Games.Game().EditGame(NewForm);
                    break;
                case "appendgame":
                    str = new com.ixvavia.business.View.Games.Game().Append(NewForm);
                    break;
                case "game_addend_card":
                    str = new com.ixvavia.business.View.Games.GameCards().Append(NewForm);
                    break;
                case "game_kaika":
                    str = new com.ixvavia.business.View.Games.GameCards().xinka(NewForm);
                    break;
                case "game_kaikatxt":
                    str = new com.ixvavia.business.View.Games.GameCards().xinkatxt(NewForm);
                    break;
                case "station_delegifts":
                    str = new com.ixvavia.business.View.Games.GameCards().DelGroupCard(NewForm);
                    break;
                // Passes each field except cmd to app.Setting but never assigns str, so the reply
                // is empty.
                case "xy_daotu":
                    foreach (string k in NewForm.AllKeys)
                    {
                        if (k != "cmd")
                            app.Setting(k, NewForm[k]);
                    }
                    break;
                // xy_daogai and xy_daofeng both call Edit_daohang, while xy_daohang calls daoyang.
                case "xy_daogai":
                    str = new com.ixvavia.business.View.Games.Game().Edit_daohang(NewForm);
                    break;
                case "xy_daohang":
                     str = new com.ixvavia.business.View.Games.Game().daoyang(NewForm);
                    break;
                case "xy_daofeng":
                    str = new com.ixvavia.business.View.Games.Game().Edit_daohang(NewForm);

                    break;
                // xinka_del, xinka_daoru and xinka_lingqu are further GameCards operations.
                // xinka_daoru uses xinkatxt_daoru, the import counterpart of xinkatxt used by
                // game_kaikatxt.
                case "xinka_del":
                    str = new com.ixvavia.business.View.Games.GameCards().xinka_del(NewForm);

                    break;
                case "xinka_daoru":
                    str = new com.ixvavia.business.View.Games.GameCards().xinkatxt_daoru(NewForm);

                    break;
                case "xinka_lingqu":
                    str = new com.ixvavia.business.View.Games.GameCards().xinka_lingqu(NewForm);
                    break;

                // The cases down to station_delete_game all go through QT.Manage, each to its own
                // method.
                case "sys_qt_live":

                    str = new com.ixvavia.business.QT.Manage().LiveConfig(NewForm);
                    break;
                case "qt_append_coin":

                    str = new com.ixvavia.business.QT.Manage().AddCoin(NewForm);
                    break;

                case "sbs_slider":

                    str = new com.ixvavia.business.QT.Manage().AddendHD(NewForm);
                    break;

                case "sbs_station_deleteslider":

                    str = new com.ixvavia.business.QT.Manage().AddendSHANCCCHU(NewForm);

                    break;

                case "qt_append_game":
                    str = new com.ixvavia.business.QT.Manage().Addend(NewForm);
                    break;


                case "qt_edit_game":
                    str = new com.ixvavia.business.QT.Manage().Edit(NewForm);
                    break;

                case "qt_append_server":

                    str = new com.ixvavia.business.QT.Manage().AddRoom(NewForm);
                    break;

                case "qt_edit_server":
                    str = new com.ixvavia.business.QT.Manage().EditRoom(NewForm);
                    break;
                // evid is read from contxt.Request.Params, which also searches the query string,
                // cookies and server variables, and not only the form. -1 is passed as the second
                // argument to the int conversion.
                case "station_delete_room":

                    str = new com.ixvavia.business.QT.Manage().DeleteRoom(XY.ToInt(contxt.Request.Params["evid"], -1));
                    break;

                case "station_delete_game":

                    str = new com.ixvavia.business.QT.Manage().DeleteGame(XY.ToInt(contxt.Request.Params["evid"], -1));
                    break;
                //游戏管理
                case "adminlogin":

                    // Compares the typed code with the checkcode cookie, ignoring case through
                    // ToUpper. If the code field or the cookie is missing, this line throws, and
                    // the general catch writes the exception message as the reply.
                    if (NewForm["code"].ToUpper() != contxt.Request.Cookies["checkcode"].Value.ToUpper())
                    {
                        str = "验证码错误!";
                        break;
                    }
                    // Login returns "200" on success. keepme is true only when the checkbox value
                    // "on" was posted.
                    str = com.ixvavia.business.View.Account.Administrator.Admin.Login(NewForm["account"], NewForm["password"], NewForm["keepme"] == "on");
                    if (str == "200")
                    {
                        // The Online application entry maps a key derived from the account name to
                        // a session ID. When the table exists, the loop looks for that key and
                        // overwrites it; otherwise the key is added, and a new table is created
                        // when none exists. Either way the account ends up mapped to the current
                        // SessionID, replacing any earlier session.
                        Hashtable olList = (Hashtable)contxt.Application["Online"];
                        if (olList != null)
                        {
                            System.Collections.IDictionaryEnumerator enumer = olList.GetEnumerator();
                            string posKey = "";
                            while (enumer.MoveNext())
                            {
                                if (enumer.Key != null && enumer.Key.ToString().Equals(XY.MD5(NewForm["account"])))
                                {
                                    posKey = XY.MD5(NewForm["account"]);
                                    olList[posKey] = contxt.Session.SessionID;
                                    break;
                                }
                            }
                            if (posKey == "")
                                olList[XY.MD5(NewForm["account"])] = contxt.Session.SessionID;
                        }
                        else
                        {
                            olList = new Hashtable();
                            olList.Add(XY.MD5(NewForm["account"]), contxt.Session.SessionID);
                        }
                        // Stores the session's own ID under that ID in the session.
                        contxt.Session.Add(contxt.Session.SessionID, contxt.Session.SessionID);
                        // Writes the updated table back while holding Application.Lock, so other
                        // requests that lock application state wait for the assignment to finish.
                        contxt.Application.Lock();
                        contxt.Application["Online"] = olList;
                        contxt.Application.UnLock();
                    }
                    break;
                // Switches the content of /config/axcre.config between the two literal values,
                // compared without regard to case. Any other content is left as it is and produces
                // the cannot-switch reply. A read or write failure is caught here and given its
                // own reply instead of reaching the outer handlers.
                case "axcre":
                    try
                    {
                        string axcrefile = contxt.Request.MapPath("/config/axcre.config");
                        string axcreString = File.ReadAllText(axcrefile);
                        if (string.Equals(axcreString, "UUXRT", StringComparison.OrdinalIgnoreCase))
                        {
                            File.WriteAllText(axcrefile, "SMDO");
                            str = "200";
                            break;
                        }
                        if (string.Equals(axcreString, "SMDO", StringComparison.OrdinalIgnoreCase))
                        {
                            File.WriteAllText(axcrefile, "UUXRT");
                            str = "200";
                            break;
                        }
                        str = "无法切换，当前标志错误";
                    }
                    catch
                    {
                        str = "切换失败，请联系您的管理员";
                    }
                    break;
                // Clears the cache and forces a garbage collection, then always replies "200".
                case "clearchche":
                    XY.Cache.Clear();
                    GC.Collect();
                    str = "200";
                    break;

                // Reads web.config and writes the same text back. Rewriting the file updates its
                // timestamp, which ASP.NET treats as a configuration change, and the application
                // restarts.
                case "chongqiwangzhan":
                    string dllpath = contxt.Server.MapPath("/web.config");
                    StreamReader _strr = File.OpenText(dllpath);
                    string _srr_st = _strr.ReadToEnd();
                    _strr.Close();
                    File.WriteAllText(dllpath, _srr_st);
                    str = "200";
                    break;

                case "deleevent":
                    str = new com.ixvavia.business.Events().Delete(NewForm["evid"]);
                    break;

                // databack and datadelete pass only the did field to the Recycle methods.
                case "databack":
                    str = new com.ixvavia.business.Control.Recycle().DataBack(NewForm["did"]);
                    break;

                case "datadelete":
                    str = new com.ixvavia.business.Control.Recycle().DataDelete(NewForm["did"]);
                    break;

                // An empty or null reply from DebugMeans is replaced with a fixed error text, so
                // the caller never gets an empty body.
                case "debug_tools"://debug tool
                    str = new DebugTool().DebugMeans(NewForm);
                    if (string.IsNullOrEmpty(str))
                    {
                        str = "error in server";
                    }

                    break;

                #region  体验社
                //体验社模块
                case "tg_neifafang":
                    str = new com.ixvavia.business.View.Sociaty.tg_Manage().CompensationSta(contxt);
                    break;
                case "tg_neifa":
                    str = new com.ixvavia.business.View.Sociaty.tg_Manage().Compensation(contxt);
                    break;
                case "tg_append":
                    str = new com.ixvavia.business.View.Sociaty.tg_Append().CreateFile(contxt);
                    break;
                case "sociaty_append":
                    str = new com.ixvavia.business.View.Sociaty.Append().CreateFile(contxt);
                    break;
                // The reply is always "200", because the value returned by addurl is overwritten.
                // The same holds for sociaty_appadd, sociaty_appgai and tg_appgai.
                case "tg_appadd":  //代理商专用
                    str = new com.ixvavia.business.View.Sociaty.tg_Append().addurl(contxt);
                    str = "200";
                    break;
                case "sociaty_appadd": //会长专用
                    str = new com.ixvavia.business.View.Sociaty.Append().addurl(contxt);
                    str = "200";
                    break;
                case "sociaty_appgai":  //会长改密
                    str = new com.ixvavia.business.View.Sociaty.Append().addgai(contxt);
                    str = "200";
                    break;
                case "tg_appgai":   //帐号改密
                    str = new com.ixvavia.business.View.Sociaty.tg_Append().addgai(contxt);
                    str = "200";
                    break;
                // Many Sociaty commands come in pairs: the plain form uses one class, and the tg_
                // form uses its tg_-prefixed counterpart with the same method name.
                case "tg_neichong":  //内充通过 
                    str = new com.ixvavia.business.View.Sociaty.tg_neichong().Pass(NewForm);
                    break;
                case "tg_neifei":  //内充不通过
                    str = new com.ixvavia.business.View.Sociaty.tg_neichong().noPass(NewForm);
                    break;
                case "nopass":  //账单不通过
                    str = new com.ixvavia.business.View.Sociaty.SpreadUserDeil().noPass(NewForm);
                    break;
                case "tg_nopass": //账单不通过
                    str = new com.ixvavia.business.View.Sociaty.tg_SpreadUserDeil().noPass(NewForm);
                    break;
                case "pass":  //账单通过
                    str = new com.ixvavia.business.View.Sociaty.SpreadUserDeil().Pass(NewForm);
                    break;
                case "tg_pass":  //账单通过
                    str = new com.ixvavia.business.View.Sociaty.tg_SpreadUserDeil().Pass(NewForm);
                    break;
                case "zt":    //充值状态
                    str = new com.ixvavia.business.View.Sociaty.Recharge_Bl().zt(NewForm);
                    break;

                case "tg_zt":    //充值状态
                    str = new com.ixvavia.business.View.Sociaty.tg_Recharge_Bl().zt(NewForm);
                    break;
                case "hf":      //恢复状态
                    str = new com.ixvavia.business.View.Sociaty.Recharge_Bl().hf(NewForm);
                    break;
                case "tg_hf":      //恢复状态
                    str = new com.ixvavia.business.View.Sociaty.tg_Recharge_Bl().hf(NewForm);
                    break;
                case "del":    //删除
                    str = new com.ixvavia.business.View.Sociaty.Recharge_Bl().delete(NewForm);
                    break;
                case "tg_del":    //删除
                    str = new com.ixvavia.business.View.Sociaty.tg_Recharge_Bl().delete(NewForm);
                    break;
                case "RechargeBl_append":
                    str = new com.ixvavia.business.View.Sociaty.Recharge_Bl().Add(NewForm);
                    break;
                case "tg_RechargeBl_append":
                    str = new com.ixvavia.business.View.Sociaty.tg_Recharge_Bl().Add(NewForm);
                    break;
                case "cp_delTGYM": //删除推广页面
                    str = new com.ixvavia.business.View.Sociaty.Append().del(NewForm);
                    break;
                case "tg_delTGYM":
                    str = new com.ixvavia.business.View.Sociaty.tg_Append().del(NewForm);
                    break;
                case "delXiazai":   //删除推广页面
                    str = new com.ixvavia.business.View.Sociaty.Append().delXiazai(NewForm);
                    break;
                case "tg_delXiazai":   //删除推广页面
                    str = new com.ixvavia.business.View.Sociaty.tg_Append().delXiazai(NewForm);
                    break;
                // The cache is cleared after gaixian, and after getzip below, whatever they
                // returned.
                case "cp_gaiTGYM":  //修改推广页地址
                    str = new com.ixvavia.business.View.Sociaty.Append().gaixian(NewForm);
                    XY.Cache.Clear();
                    break;
                case "cp_getzip": //修改推广页地址
                    str = new com.ixvavia.business.View.Sociaty.Append().getzip(NewForm);
                    XY.Cache.Clear();
                    break;
                case "vip_huanding":
                    str = new Sliders().vip_huandeng(NewForm);
                    break;
                // xiutq receives the whole context, and its reply is replaced with "200".
                case "viptq":
                    str = new com.ixvavia.business.View.Sociaty.Append().xiutq(contxt);
                    str = "200";
                    break;
                // Reads dingdan and txttg from the raw request form and calls the database-layer
                // tg_Recharge.gaidan directly instead of a View class.
                case "tg_neibang": //代理商内充绑定账单修改
                    string xgid = contxt.Request.Form["dingdan"];
                    string userl = contxt.Request.Form["txttg"];
                    str = new com.ixvavia.database.tg_Recharge().gaidan(xgid, userl);
                    break;
                #endregion
                #region 警报信息 及 应对措施
                // Only sms_sp2_posturl is stored, through app.Setting, and the reply is "200".
                case "sms_port_yzmsetting":
                    app.Setting("sms_sp2_posturl", NewForm["sms_sp2_posturl"]);
                    str = "200";
                    break;
                #endregion
                #region  游戏论坛
                ////管理发帖
                case "bbs_append":
                    // The forum cases pass the form to ft, ht and bk, except bbs_bkappend and
                    // bbs_bkappgai, which hand bk the whole context.
                    str = new ft().Add(NewForm);
                    break;

                case "bbs_huitie":
                    str = new ht().Add(NewForm);
                    break;

                case "bbsFtdel"://删除主题
                    str = new ft().delete(NewForm);
                    break;
                case "bbs_edit": //update
                    str = new ft().update(NewForm);
                    break;

                //管理版块
                case "bbs_bkappend":   //添加
                    // In the bk cases the cache is cleared before the call, not after it.
                    XY.Cache.Clear();
                    str = new bk().Add(contxt);

                    break;
                case "bbs_bkappgai":   //修改
                    XY.Cache.Clear();
                    str = new bk().gai(contxt);
                    break;

                case "bkdel":
                    XY.Cache.Clear();
                    str = new bk().delete(NewForm);

                    break;
                //推荐
                case "bbsFtZd":

                    // The reply is forced to "200" whatever zd returns. bbsFtQXZd does the same
                    // with qxzd.
                    str = new ft().zd(NewForm);
                    str = "200";
                    break;
                case "bbsFtQXZd": //取消推荐
                    str = new ft().qxzd(NewForm);
                    str = "200";
                    break;

                //今日打卡
                case "bbs_userappend":   //修改
                    XY.Cache.Clear();
                    str = new bk().updateJY(NewForm);
                    break;
                case "bbs_userappand":   //添加
                    XY.Cache.Clear();
                    str = new bk().addJY(NewForm);
                    break;


                case "bbs_bzupdate":
                    XY.Cache.Clear();
                    str = new bk().updateBZ(NewForm);
                    break;
                case "bbs_bzadd":
                    XY.Cache.Clear();
                    str = new bk().addBZ(NewForm);
                    break;




                #endregion








                // Kefu.huifu and safety.Append both receive the whole context.
                case "kefu_huifu":
                    str = new com.ixvavia.business.Control.Kefu().huifu(contxt);
                    break;
                case "sys_safety_config":
                    str = new com.ixvavia.business.safety().Append(contxt);
                    break;

                // An unknown or missing cmd gets the MSG-0013 text as its reply.
                default:
                    str = Lng.Lang("MSG-0013");
                    break;
            }
            // The one write of the reply. Every case that breaks out of the switch reaches it,
            // including cases that set an error text.
            contxt.Response.Write(str);
            													
				
 				
           }
        }
		catch(IOException eio)
		{
		   // IOException must be caught before the general Exception, because C# rejects a
		   // specific catch placed after a more general one. This reply hides the message and
		   // sends a fixed text.
		   com.ixvavia.business.Log.Error(eio.Message,eio);
		   contxt.Response.Write("IO error");
		}
		catch(SqlException esq)
		{
		   // SQL failures are logged with the exception and answered with a fixed text, not the
		   // server's message.
		   com.ixvavia.business.Log.Error(esq.Message,esq);
		   contxt.Response.Write("SQL error");
		}
		catch(Exception err)
		{
		  // Any other exception is logged, and its message is sent back as the reply, so the page
		  // may receive text that is neither "200" nor a business message.
		  com.ixvavia.business.Log.Error(err.Message,err);
		  contxt.Response.Write(err.Message);
		}
		}
	}
}
