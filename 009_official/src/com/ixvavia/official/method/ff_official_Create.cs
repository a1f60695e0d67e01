/*
 * Stores and reads game official sites. OfficialTemptla describes a template folder found on disk.
 * ff_official_Create runs SQL over the site (xy_official), setting (xy_officail_config), news
 * (xy_offiicail_news) and slide (xy_official_slideimg) tables. It uses the inherited GetDatas,
 * Add, Update, Delete and EngineSql helpers, building strings from form values. Text values are
 * wrapped in single quotes after QuoteSafe; numeric values are converted with XY.ToInt or passed
 * as int. Most form handlers return "200" on success and a Chinese message otherwise. DealWith
 * reads the site, settings, slides and news through GetTemplate, GetTempConfig, GetSlide,
 * GetTemplateNews and GetNewsAllToSite.
 */
using com.ixvavia.business;
using com.ixvavia.business.View.Account;
using com.ixvavia.common;
using com.ixvavia.database;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Xml;

namespace com.ixvavia.official.method
{
    /// <summary>
    /// 官网模版
    /// </summary>
    public class OfficialTemptla
    {
        public OfficialTemptla() { }

        private string name;

        /// <summary>
        /// 模版名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string publish;

        /// <summary>
        /// 模版作者
        /// </summary>
        public string Publish
        {
            get { return publish; }
            set { publish = value; }
        }

        /// <summary>
        /// Set by LoadofficialTemptla to the template folder's own name, e.g. "website2".
        /// </summary>
        private string dirname;

        /// <summary>
        /// 文件名
        /// </summary>
        public string DirName
        {
            get { return dirname; }
            set { dirname = value; }
        }

        private string smallImage;

        /// <summary>
        /// 缩略图
        /// </summary>
        public string SmallImage
        {
            get { return smallImage; }
            set { smallImage = value; }
        }

        private string bigImage;

        /// <summary>
        /// 大图
        /// </summary>
        public string BigImage
        {
            get { return bigImage; }
            set { bigImage = value; }
        }
    }

    /// <summary>
    /// 官网功能
    /// </summary>
    public class ff_official_Create : General
    {
        /// <summary>
        /// Doubles every apostrophe so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil. Null passes through and concatenates as an empty string.
        /// </summary>
        private static string QuoteSafe(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 修改模版名称
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string TempEdit(NameValueCollection form)
        {
            // The id stays a string and is compared as a quoted literal in the WHERE clause.
            string id = form["id"];
            string tempname = form["tempname"];
            // A positive return from EngineSql is treated as success; zero, e.g. for an unknown
            // id, yields the failure message.
            int ret = EngineSql("update xy_official set TempName='" + QuoteSafe(tempname) + "' where ID='" + QuoteSafe(id) + "'");
            if (ret > 0)
            {
                return "200";
            }
            else
                return "修改失败";
        }

        /// <summary>
        /// 针对官网的滚动图操作
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IList<xy_official_slideimg> GetSlide(int id)
        {
            // id is an int, so only digits enter the SQL text.
            return this.GetDatas<xy_official_slideimg>("select * from xy_official_slideimg where OfficialId=" + id);
        }

        /// <summary>
        /// 添加滚动
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public long AddSelide(xy_official_slideimg source)
        {
            return this.Add<xy_official_slideimg>(source);
        }


        /// <summary>
        /// 删除滚动
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public long Delete(int id)
        {
            // The explicit type argument selects the inherited generic Delete rather than this
            // method, so there is no recursion.
            return this.Delete<xy_official_slideimg>(id);
        }

        public IList<OfficialTemptla> LoadofficialTemptla(HttpContext content)
        {
            string path = content.Server.MapPath("/official/");

            // Only top-level subfolders of /official/ whose names begin with "website" are treated
            // as templates.
            string[] dir = Directory.GetDirectories(path, "website*", SearchOption.TopDirectoryOnly);

            List<OfficialTemptla> list = new List<OfficialTemptla>();
            XmlDocument doc = null;
            foreach (string item in dir)
            {
                OfficialTemptla temptle = new OfficialTemptla();
                // Each template must have config\config.apb. A missing file makes Load throw,
                // which aborts the whole listing.
                string configpath = item + "\\config\\config.apb";
                DirectoryInfo info = new DirectoryInfo(item);
                doc = new XmlDocument();
                // With a null XmlResolver, no external DTDs or entities are fetched while the file
                // loads.
                doc.XmlResolver = null;
                doc.Load(configpath);
                XmlElement root = doc.DocumentElement;
                // Files whose root element is not "Templat" are skipped without error.
                if (root.Name == "Templat")
                {
                    temptle.Name = root.GetAttribute("name");
                    temptle.Publish = root.GetAttribute("publish");
                    // Preview images are expected at fixed names inside the template's config
                    // folder.
                    temptle.SmallImage = "/official/" + info.Name + "/config/small.jpg";
                    temptle.BigImage = "/official/" + info.Name + "/config/big.jpg";
                    temptle.DirName = item.Substring(item.LastIndexOf('\\') + 1);
                    list.Add(temptle);
                }
            }
            return list;
        }


        /// <summary>
        /// 创建官网
        /// </summary>
        public string Create(NameValueCollection form)
        {
            xy_official off = new xy_official();
            // The "gamename" field carries the game's numeric ID.
            off.GameId = XY.ToInt(form["gamename"]);
            off.TempName = form["tempconfig"];
            off.Url = form["off_url"];

            IList<xy_official> offs = this.GetDatas<xy_official>("select * from xy_official where Url='" + QuoteSafe(off.Url) + "'");

            IList<xy_official> offsssss = this.GetDatas<xy_official>("select * from xy_official where GameId='" + off.GameId + "'");

            // A URL already in use is rejected before any change, even when the owning row belongs
            // to this same game.
            if (offs.Count > 0)
            {
                return "已经存在官网地址，无法添加";
            }
            else
            {

                if (offsssss.Count > 0)
                {
                    // Any earlier site for this game is removed before the insert, keeping one
                    // site per game. The statement runs through GetDatas, and T-SQL allows DELETE
                    // without FROM.
                    this.GetDatas<xy_official>("delete  xy_official where GameId='" + off.GameId + "'");

                }
                
                // Add's result is treated as success when positive.
                long ret = this.Add<xy_official>(off);
                if (ret > 0)
                {

                    Games game=new Games();
                    IList<xy_games>offgame= game.GetDatas<xy_games>("select * from xy_games where [ID]=" + off.GameId);
                    if(offgame.Count>0){
                        xy_games ss = offgame[0];
                        // Example: Url "abc" gives WebSite "/abc.html", which DealWith.Mo compares
                        // with the request path and strips back to "abc".
                        ss.WebSite="/"+off.Url+".html";
                        game.Update<xy_games>(ss);
                    }



                    // "200" is returned once the site row is added, whether or not a matching game
                    // row was found to update.
                    return "200";
                }
                else
                    return "数据库未知错误";
            }
        }

        /// <summary>
        /// 获取官网数据通过分页
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<xy_official> Loadofficials(int pageSize, int pageIndex, out int count)
        {
            XY.Cache.Clear();
            // An empty condition pages over every site row; count receives the total.
            return this.GetDatas<xy_official>("xy_official", pageSize, pageIndex, "", out count);
        }

        /// <summary>
        /// 删除官网
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string DeleteOff(NameValueCollection form)
        {
            // The site ID arrives in the "evid" field. A non-numeric value is converted by
            // XY.ToInt before the delete.
            int id = XY.ToInt(form["evid"]);
            if (this.Delete<xy_official>(id) > 0)
                return "200";
            else
                return "删除失败,请刷新后重试";
        }

        /// <summary>
        /// 添加配置
        /// </summary>
        /// <param name="form"></param>
        public string AppendConfig(NameValueCollection form)
        {
            string tempname = form["tid"];
            string key = form["key"];
            IList<xy_officail_config> temptla = this.GetDatas<xy_officail_config>("select * from xy_officail_config where [OfficalId]=" + XY.ToInt(tempname) + " and [RunKey]='" + QuoteSafe(key) + "'");
            return "";
        }


        /// <summary>
        /// 添加配置
        /// </summary>
        /// <param name="tid"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="key2"></param>
        /// <param name="val2"></param>
        public string AppendConfig(int tid, string key, string val, string key2, string val2)
        {
            // key2 == "none" means only one setting is saved. Both rows are looked up before any
            // change is made.
            xy_officail_config config = null;
            IList<xy_officail_config> temptla = this.GetDatas<xy_officail_config>(
             "select * from xy_officail_config where [OfficalId]=" + tid + " and [RunKey]='" + QuoteSafe(key) + "'");
            IList<xy_officail_config> configs2 = this.GetDatas<xy_officail_config>(
             "select * from xy_officail_config where [OfficalId]=" + tid + " and [RunKey]='" + QuoteSafe(key2) + "'");
            if (temptla.Count > 0)
            {
                // When key already exists, its first matching row is updated in place.
                config = temptla[0];
                config.RunValue = val;
                if (this.Update<xy_officail_config>(config) > 0)
                {
                    if (key2 == "none")
                    {
                        return "200";
                    }

                    else if (configs2.Count > 0)
                    {
                        xy_officail_config config2 = configs2[0];
                        config2.RunValue = val2;
                        if (this.Update<xy_officail_config>(config2) > 0)
                        {
                            return "200";
                        }
                    }
                    else
                    {
                        // Reached when key2 has no row yet. The insert's result is not checked,
                        // and "200" follows.
                        config = new xy_officail_config() { RunKey = key2, OfficalId = tid, RunValue = val2 };
                        this.Add<xy_officail_config>(config);
                        return "200";

                    }
                }
                // Reached when the first update fails, or when key2's existing row fails to
                // update.
                return "更新设置失败";
            }
            else
            {
                // With no row for key, it is inserted. In this branch key2 is always inserted as a
                // new row without consulting configs2.
                config = new xy_officail_config() { RunKey = key, OfficalId = tid, RunValue = val };
                if (this.Add<xy_officail_config>(config) > 0)
                {
                    if (key2 == "none")
                    {
                        return "200";
                    }
                    xy_officail_config config2 = new xy_officail_config() { RunKey = key2, RunValue = val2, OfficalId = tid };
                    if (this.Add<xy_officail_config>(config2) > 0)
                    {
                        return "200";
                    }
                }
                return "更新设置失败";
            }
        }

        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="tid"></param>
        /// <param name="key"></param>
        public string GetConfig(int tid, string key)
        {
            // The first matching row's RunValue is returned.
            IList<xy_officail_config> configs = this.GetDatas<xy_officail_config>(
            "select * from xy_officail_config where [OfficalId]=" + tid + " and [RunKey]='" + QuoteSafe(key) + "'");
            if (configs.Count > 0)
            {
                return configs[0].RunValue;
            }
            else
                return "Setting Not Found";
        }


        public xy_official GetTemplate(int gid)
        {
            // Only the first row for the game is used. With none, null is returned, which
            // DealWith.Mo dereferences.
            IList<xy_official> official = this.GetDatas<xy_official>("select * from xy_official where [GameId]=" + gid);
            if (official.Count > 0)
            {
                return official[0];
            }
            return null;
        }

        /// <summary>
        /// 获取模版配置
        /// </summary>
        /// <param name="tmpId"></param>
        /// <returns></returns>
        public IList<xy_officail_config> GetTempConfig(int tmpId)
        {
            IList<xy_officail_config> list = new List<xy_officail_config>();
            IList<xy_officail_config> ll = this.GetDatas<xy_officail_config>("select * from xy_officail_config where [OfficalId]=" + tmpId);
            foreach (var item in ll)
            {
                xy_officail_config setting = item;
                // Entities in each RunValue are reversed before the list goes to the template, so
                // stored markup renders as HTML.
                setting.RunValue = UHtml.UnHtml(setting.RunValue);
                list.Add(setting);
            }
            return list;
        }

        /// <summary>
        /// 添加新闻
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public string AppendNews(NameValueCollection f)
        {
            // Builds the article from the posted form. IsShow is true only when "news_show" is
            // exactly "show", and AddTime comes from XY.NowTime.
            xy_offiicail_news news = new xy_offiicail_news()
            {
                OfficalKey = f["news_category"],
                OfficalId = XY.ToInt(f["tid"]),
                GameId = XY.ToInt(f["gid"]),
                AddTime = XY.NowTime,
                description = f["news_description"],
                keywords = f["news_keywords"],
                Html = f["html_html"],
                Title = f["news_title"],
                IsShow = f["news_show"] == "show"
            };
            if (this.Add<xy_offiicail_news>(news) > 0)
            {
                return "200";
            }
            else
                return "添加新闻失败,请稍后再试!";
        }

        /// <summary>
        /// 更新新闻
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public string UpdataNews(NameValueCollection f)
        {
            string id = f["news"];
            string title = f["news_title"];
            string keywords = f["news_keywords"];
            string description = f["news_description"];
            string html = f["html_html"];
            bool isshow = f["news_show"] == "show";
            string skey = f["news_category"];

            // The article ID comes from the "news" field via XY.ToInt, so only a number enters the
            // SQL.
            IList<xy_offiicail_news> newses = this.GetDatas<xy_offiicail_news>("select * from xy_offiicail_news where [ID]=" + XY.ToInt(id));
            if (newses.Count > 0)
            {
                xy_offiicail_news news = newses[0];
                news.Title = title;
                news.keywords = keywords;
                news.description = description;
                news.Html = html;
                news.IsShow = isshow;
                news.OfficalKey = skey;
                long ret = this.Update<xy_offiicail_news>(news);
                if (ret > 0)
                {
                    return "200";
                }
            }
            // Returned both when no article has that ID and when the update affects no row.
            return "修改失败";
        }


        /// <summary>
        /// 删除新闻
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string DeleteNews(NameValueCollection form)
        {
            // Removes every article whose GameId equals the posted "gameid". "200" is returned
            // whatever the row count, including zero.
            int officialid = XY.ToInt( form["gameid"]);
            int ret = EngineSql("DELETE FROM xy_offiicail_news WHERE GameId = "+officialid);
            return "200";
        }

        /// <summary>
        /// 删除配置
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string DeleteConfig(NameValueCollection form)
        {
            int officialid = XY.ToInt(form["evid"]);
            // Removes every setting of the site given by "evid", and returns "200" even when
            // nothing matched.
            int ret = EngineSql("DELETE FROM xy_officail_config WHERE OfficalId = " + officialid);
            return "200";
        }

        public IList<xy_offiicail_news> GetNewsAll(int tid, int p, int index, out int count)
        {
            // p is the page size and index the page number. All categories of the site are
            // included, and count receives the total.
            return this.GetDatas<xy_offiicail_news>("xy_offiicail_news", p, index, " where [OfficalId]=" + tid + " ", out count);
        }


        public xy_offiicail_news GetTemplateNews(int newsid)
        {


            // Returns the article with that ID, or null when none exists, e.g. for ID 0 from a
            // news URL without a number.
            IList<xy_offiicail_news> onjet = this.GetDatas<xy_offiicail_news>("select * from xy_offiicail_news where [ID]=" + newsid);
            if (onjet.Count > 0)
            {
                return onjet[0];
            }
            return null;
        }

        public string DeleteNews(string evid)
        {
            // Unlike DeleteNews(NameValueCollection), this overload deletes a single article by
            // its ID and reports failure when nothing is deleted.
            long ret = this.Delete<xy_offiicail_news>(XY.ToInt(evid));
            if (ret > 0)
            {
                return "200";
            }
            else
                return "删除失败";
        }


        internal IList<xy_offiicail_news> GetNewsAllToSite(int officialid, string p, int pageSize, int pageIndex, out int count)
        {
            // Example: officialid 5 and p "gonglue" give " where [OfficalId]=5 and [OfficalKey]
            // ='gonglue' ". For p "list" only the site filter applies.
            string sql = " where [OfficalId]=" + officialid;
            if (p != "list")
            {
                sql += " and [OfficalKey] ='" + QuoteSafe(p) + "' ";
            }
            return this.GetDatas<xy_offiicail_news>("xy_offiicail_news", pageSize, pageIndex, sql, out count);
        }




        public string AppendSlide(NameValueCollection f)
        {
            int officialid = XY.ToInt(f["tid"]);

            // The slide's link, image source and title are taken as posted; the site ID comes from
            // "tid".
            xy_official_slideimg slideimg = new xy_official_slideimg()
            {
                Official_href = f["href"],
                Official_src = f["src"],
                Official_title = f["title"],
                OfficialId = officialid,
            };
            // Insertion goes through AddSelide, and a non-positive result returns the failure
            // message.
            long ret = this.AddSelide(slideimg);
            if (ret > 0)
            {
                return "200";
            }
            else
            {
                return "添加失败";
            }
        }

    }
}
