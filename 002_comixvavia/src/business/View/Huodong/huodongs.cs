/*
 * Manages activity records (houdong_game) and their slides through the database huodongs class,
 * mostly via the shared _article instance. Append and Edits check the posted form fields in a
 * fixed order and return a message at the first failure; they return "200" only when the data
 * layer reports a changed row. The lookup methods pass paging values through. The web list methods
 * first work out whether the logged-in user's group is an admin group. RssArticle turns the first
 * 30 records into feed elements.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.ixvavia.database;
using System.Collections.Specialized;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using System.Web;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;

namespace com.ixvavia.business.View.Huodong
{
    public class huodongs
    {
        /// <summary>
        /// Shared by all methods except GetAllHuoDong and GetSlides, which create their own
        /// instance.
        /// </summary>
        private com.ixvavia.database.huodongs _article = new com.ixvavia.database.huodongs();

        /// <summary>
        /// Set only by the web list methods and never reset to false, so once an admin is seen it
        /// stays true for the life of this object.
        /// </summary>
        bool isAdmin = false;
        public IList<houdong_game> GetAllHuoDong( )
        {
            com.ixvavia.database.huodongs manage = new com.ixvavia.database.huodongs();
            return manage.GetAllHuoDong();
        }
        public IList<xy_slides> GetSlides()
        {
            com.ixvavia.database.huodongs manage = new com.ixvavia.database.huodongs();
            return manage.GetSlides();
        }
        /// <summary>
        /// 添加幻灯
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string SlidersAppend(NameValueCollection form)
        {
            // XY.Cache.Clear runs at the start of SlidersAppend, Append and Edits, but Delete does
            // not call it.
            XY.Cache.Clear();
            Slider slider = new Slider();
            // The slide is stored under the page key "huodong_sliders" with width and height fixed
            // at 1. Only the first image path and link, plus alt and title, come from the form;
            // the second and third links and URLs are stored empty.
            xy_slides slide = new xy_slides()
            {
                Page = "huodong_sliders",
                Html = "",
                Height = 1,
                Width = 1,
                Url = form["slide_img_path1"],
                Href = form["slide_img_href1"],
                Alt = form["slide_img_alt"],
                Title = form["slide_img_title"],
                Href2 = "",
                Href3 = "",
                Url2 = "",
                Url3 = "",
            };
            long i = slider.Add(slide);
            if (i > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// 添加热门活动
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Append(NameValueCollection form)
        {
            XY.Cache.Clear();
            // xingzhi selects the timing rule. "0" requires both times, "1" stores the placeholder
            // times, and any other value is rejected.
            string xingzhi = form["game_xingzhi"].ToString();
            // Both times start at the placeholder that XY.ToDateTime parses from the literal here;
            // the "1" branch stores that placeholder.
            DateTime timesta = XY.ToDateTime("0001-01-01");
            DateTime timeend = XY.ToDateTime("0001-01-01");
            // If xingzhi is "0" but a time is missing, control falls to the final else and returns
            // the empty-time message. That message is also returned for any xingzhi other than "0"
            // or "1".
            if (!string.IsNullOrEmpty(form["timesta"]) && !string.IsNullOrEmpty(form["timeend"]) && xingzhi == "0")
            {
                timesta = Convert.ToDateTime(form["timesta"]);
                timeend = Convert.ToDateTime(form["timeend"]);
                // An end equal to the start is accepted; only an end strictly earlier is refused.
                if (timeend < timesta)
                {
                    return "活动截止时间必须大于等于起始时间！";
                }
            }
            else if (xingzhi == "1")
            {
                timesta = XY.ToDateTime("0001-01-01");
                timeend = XY.ToDateTime("0001-01-01");
            }
            else
            {
                return "限时抢购起止时间不能为空！";
            }
            
            // The image checks run after the time checks, so a time error is reported first when
            // both are wrong. ToString on a missing field throws instead of reaching the emptiness
            // test.
            if (string.IsNullOrEmpty(form["game_biaotu"].ToString()))
            {
                return "标题图片不能为空！";
            }
            if (string.IsNullOrEmpty(form["game_jiantu"].ToString()))
            {
                return "简介图片不能为空！";
            }
            //添加
            houdong_game value = new houdong_game()
            {
                
                TimeSta =timesta,
                TimeEnd = timeend,
                Biaotu = form["game_biaotu"],
                Biaoti = form["game_biaoti"],
                Neirong = form["html_html"],
                Jianjie = form["game_jianjie"],
                Jiantu=form["game_jiantu"],
                Xingzhi = form["game_xingzhi"],
                Tuijian = form["game_tui"],
                kong1="",
                kong2=""
            };
            long i = _article.Add(value);
            if (i > 0)
            {
                return "200";
            }

            return Lng.Lang("MSG-0085");;

        }

        /// <summary>
        /// 查询新闻
        /// </summary>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<houdong_game> GetArticles(int pagesize, int index, out int count)
        {
            // Empty condition and empty ordering are passed, so paging alone selects the rows, and
            // count receives the total from the data layer.
            return _article.GetDatas<houdong_game>(string.Empty, pagesize, index, "", out count);
        }

        /// <summary>
        /// 读取指定的热门活动
        /// </summary>
        /// <param name="querystring"></param>
        /// <returns></returns>
        public houdong_game ReadArticle(string querystring)
        {
            int atid = 0;

            // Takes the id from a raw query string. For "x=1&id=5" the "id=5" part yields 5. If
            // several parts start with "id=", the last one wins. With no such part the id stays 0
            // and the lookup still runs with 0.
            string[] keys = querystring.Split('&');

            foreach (string tmp in keys)
            {
                if (tmp.StartsWith("id="))
                {
                    atid = XY.ToInt(tmp.Replace("id=", ""));
                }
            }
            return GetArticles(atid);
        }

        public string RssArticle(string station, string host)
        {
            int count = 0;
            // The feed covers page 1 with 30 rows, matching the description text written below.
            IList<houdong_game> items = _article.GetDatas<houdong_game>("", 30, 1, "", out count);

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The result holds channel-level elements and items only, with no enclosing rss or
            // channel element. The station name is escaped, while the host is inserted as given.
            sb.AppendLine("<title>" + System.Security.SecurityElement.Escape(station) + "</title>");
            sb.AppendLine("<link>" + host + "</link>");
            sb.AppendLine("<description>Latest 30 threads</description>");
            sb.AppendLine("<copyright>Copyright (c) " + System.Security.SecurityElement.Escape(station) + "</copyright>");
            sb.AppendLine("<generator>XGSS D7</generator>");
            sb.AppendLine("<pubDate>" + XY.NowTime.ToString("R") + "</pubDate>");
            sb.AppendLine("<ttl>60</ttl>");
            foreach (houdong_game item in items)
            {
                sb.AppendLine("<item>");
                sb.AppendLine("<title>" + System.Security.SecurityElement.Escape(item.Biaoti) + "</title>");
                // The body text goes inside CDATA without escaping. Each item links to host +
                // "/news/" + Id + ".html" and is dated by TimeSta in RFC 1123 form ("R").
                sb.AppendLine("<description><![CDATA[" + item.Neirong + "]]></description>");
                sb.AppendLine("<link>" + host + "/news/" + item.Id + ".html</link>");
                sb.AppendLine("<pubDate>" + item.TimeSta.ToString("R") + "</pubDate>");
                sb.AppendLine("</item>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// 删除指定文章
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Delete(NameValueCollection form)
        {
            // The row is chosen by XY.ToInt of evid, and "200" is returned only when the delete
            // count is positive.
            long c = _article.Delete<houdong_game>(XY.ToInt(form["evid"]));
            if (c > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// 指定查询相应的新闻
        /// </summary>
        /// <param name="atid"></param>
        /// <returns></returns>
        public houdong_game GetArticles(int atid)
        {
            return _article.GetArticle(atid);
        }

        public houdong_game Gethuodong(int atid)
        {
            // Reads through Gethuodongs, which is a different data call from the GetArticle used
            // by GetArticles(int).
            return _article.Gethuodongs(atid);
        }


        public string Edits(NameValueCollection form)
        {
            XY.Cache.Clear();

            int atid = XY.ToInt(form["atid"]);
            // The stored record is loaded first, so an unknown or deleted atid returns the
            // not-found message before any field is checked.
            houdong_game col = GetArticles(atid);
            if (col == null) { return "活动不存在，或者被删除"; }

            // Edits requires a title, which Append does not check.
            if (string.IsNullOrEmpty(form["game_biaoti"].ToString()))
            {
                return "活动标题不能为空！";
            }
            DateTime timesta = XY.ToDateTime("0001-01-01");
            DateTime timeend = XY.ToDateTime("0001-01-01");
            string xingzhi = form["game_xingzhi"].ToString();
            // Unlike Append, a xingzhi other than "0" or "1" is not rejected here. No branch
            // matches it, so the placeholder times are kept and the edit continues.
            if (!string.IsNullOrEmpty(form["game_timesta"]) && !string.IsNullOrEmpty(form["game_timeend"])&& xingzhi=="0")
            {
                timesta = Convert.ToDateTime(form["game_timesta"]);
                timeend = Convert.ToDateTime(form["game_timeend"]);
                if (timeend < timesta)
                {
                    return "活动截止时间必须大于等于起始时间！";
                }
            }
            else if (xingzhi=="1")
            {
                timesta = XY.ToDateTime("0001-01-01");
                timeend = XY.ToDateTime("0001-01-01");
            }
            else if ((string.IsNullOrEmpty(form["game_timesta"]) || string.IsNullOrEmpty(form["game_timeend"])) && xingzhi == "0")
            {
                return "限时抢购起止时间不能为空！";
            }


           
            if (string.IsNullOrEmpty(form["game_biaotu"].ToString()))
            {
                return "标题图片不能为空！";
            }
            if (string.IsNullOrEmpty(form["game_jiantu"].ToString()))
            {
                return "简介图片不能为空！";
            }


            //修改
            col.Neirong = form["html_html"];
            col.Biaotu = form["game_biaotu"];
            col.Biaoti = form["game_biaoti"];
            col.Jianjie = form["game_jianjie"];
            col.Jiantu = form["game_jiantu"];
            col.Xingzhi = form["game_xingzhi"];
            col.Tuijian = form["game_tui"];
            col.TimeSta = timesta;
            col.TimeEnd = timeend;
            long c = _article.Update(col);
            if (c > 0)
            {
                return "200";
            }

            return Lng.Lang("MSG-0085");

        }

        /// <summary>
        /// 查询首页新闻
        /// </summary>
        /// <param name="newsBaseId"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public IList<houdong_game> GetArticlesWeb(int newsBaseId, int pageSize, int pageIndex, out int count)
        {
            // The flag is true only when a user is logged in and that user's group is marked
            // IsAdmin. It is passed to the data layer together with an empty condition.
            if (Account.Account.LoginUser != null)
            {
                isAdmin = new GroupManage().GetGroupById(Account.Account.LoginUser.Group).IsAdmin;
            }
            return _article.GetArticlesWeb("", pageSize, pageIndex, isAdmin, out count);

        }

        /// <summary>
        /// 查询首页新闻
        /// </summary>
        /// <param name="newsBaseId"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public IList<houdong_game> GethuodongWeb(int newsBaseId, int pageSize, int pageIndex, out int count)
        {
            if (Account.Account.LoginUser != null)
            {
                isAdmin = new GroupManage().GetGroupById(Account.Account.LoginUser.Group).IsAdmin;
            }
            // The data call receives 0 as its first argument and forwards the paging values and
            // count unchanged.
            return _article.GethuodongWeb(0, pageSize, pageIndex, out  count);

        }

        /// <summary>
        /// 查询首页新闻
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <param name="tiaojian"></param>
        /// <returns></returns>
        public IList<houdong_game> GetArticlesWeb(int pageSize, int pageIndex, out int count, string tiaojian)
        {
            if (Account.Account.LoginUser != null)
            {
                isAdmin = new GroupManage().GetGroupById(Account.Account.LoginUser.Group).IsAdmin;
            }
            // tiaojian is forwarded to the data layer as the query condition text.
            return _article.GetArticlesWeb(tiaojian, pageSize, pageIndex, isAdmin, out count);
        }


        /// <summary>
        /// 检索
        /// </summary>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<houdong_game> Seach(HttpContext content, int pagesize, int index, out int count)
        {
            //文章标题
            string title = content.Request.Params["huotong_title"];
            //开始时间
            DateTime? addtime_start = null;
            // Each date bound stays null when its parameter is empty; otherwise it is
            // XY.ToDateTime of the text.
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                addtime_start = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }
            //结束时间
            DateTime? addtime_end = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                addtime_end = XY.ToDateTime(content.Request.Params["addtime_end"]);
            }
            return _article.Seach(title, addtime_start, addtime_end, pagesize, index, out count);
        }
    }
}
