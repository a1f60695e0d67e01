/*
 * Builds and writes one public page of a game's official site. It loads the game's site record,
 * that record's settings, the game's servers and the site's slides into a TemplateRender rooted at
 * "/official/<TempName>/". It then chooses a template from the request URL. A request for the
 * game's own WebSite path shows index.svt. A "news-N" URL shows news.svt with that article. A
 * category URL such as "list-N" or "zixun.html" shows a paged list.svt. Any other path shows the
 * .svt template named by the path. TemplateRender.Show ends the response, so only one template is
 * written per request.
 */
using com.ixvavia.business.View.Account;
using com.ixvavia.common;
using com.ixvavia.database;
using com.ixvavia.model;
using com.ixvavia.official.method;
using System;
using System.Collections.Generic;

using System.Text.RegularExpressions;
using System.Web;

namespace com.ixvavia.official
{
    /// <summary>
    /// 官网数据处理
    /// </summary>
    public class DealWith : General
    {
        /// <summary>
        /// 模版解析
        /// </summary>
        /// <param name="game">游戏</param>
        /// <param name="context">请求上下文</param>
        public void Mo(xy_games game, HttpContext context)
        {
            int count = 0;
            ff_official_Create offciCreate = new ff_official_Create();
            // GetTemplate returns null when the game has no site row, and offc.ID on the next line
            // then throws a NullReferenceException.
            xy_official offc = offciCreate.GetTemplate(game.ID);
            IList<xy_officail_config> offcConfigs = offciCreate.GetTempConfig(offc.ID);
            // The template folder comes from the TempName stored with the site record, so every
            // template file lookup below is relative to that folder.
            TemplateRender render = new TemplateRender("/official/" + offc.TempName + "/");
            General games = new General();

            render.Put("context", context);
            render.Put("pre", games);
            // Asks for page 1 with a page size of 1000000 so that all servers for the game come
            // back in one page; the total count is not used afterwards.
            IList<cynelios> servers = new business.View.Games.Server().GetServerByGid(game.ID, 1000000, 1, out count);
            render.Put("servers", servers);
            render.Put("game", game);

            render.Put("offical", offc);
            render.Put("offical_config", offcConfigs);

            // The "user" and "uVip" values are only put for a logged-in visitor, so templates must
            // handle them being absent.
            if (business.View.Account.Account.LoginUser != null)
            {
                render.Put("user", business.View.Account.Account.LoginUser);
                business.VIP uvip = new business.VIP();
                business.score miao = new business.score();
                render.Put("uVip", new business.VIP().GetUserLive(business.View.Account.Account.LoginUser.ID));
            }
            IList<xy_official_slideimg> slidesLSit = offciCreate.GetSlide(offc.ID);
            render.Put("slides", slidesLSit);



            // WebSite is stored as "/" + Url + ".html" by ff_official_Create.Create, e.g.
            // "/abc.html". Only the request path is lowercased, so the match needs WebSite to be
            // lowercase too.
            if (game.WebSite == context.Request.Url.LocalPath.ToLower())
            {
                render.Put("TempPage", "index");
                render.Show("index.svt");
            }
            else
            {
                // Recovers the site's folder segment from WebSite, e.g. "/abc.html" becomes "abc".
                string _templatname = game.WebSite.Replace(".html", "").Substring(1);
                // Example: RawUrl "/abc/news-12.html?x=1" loses ".html" and "/abc/", leaving
                // "news-12?x=1".
                string _templatpath = context.Request.RawUrl.Replace(".html", "").Replace("/" + _templatname + "/", "");
                // Cuts off the query string, e.g. "news-12?x=1" becomes "news-12". Without a "?",
                // IndexOf returns -1, Substring throws, and the empty catch keeps the path
                // unchanged.
                try { _templatpath = _templatpath.Substring(0, _templatpath.IndexOf("?")); }
                catch { }
                // The match is case-insensitive, and the unescaped dots in the pattern match any
                // character.
                string pattern = "/" + _templatname + "/news-(.*).html";
                if (Regex.IsMatch(context.Request.RawUrl, pattern, RegexOptions.IgnoreCase))
                {
                    render.Put("TempPage", "news");
                    // "news-12" splits into ["news","12"], giving newsID 12. A URL with no number
                    // leaves newsID at 0.
                    string[] parama = _templatpath.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    int newsID = 0;
                    if (parama.Length > 1)
                    {
                        newsID = XY.ToInt(parama[1], 0);
                    }
                    // GetTemplateNews returns null when no row has that ID, and the property reads
                    // below then throw.
                    xy_offiicail_news news = offciCreate.GetTemplateNews(newsID);
                    // The stored text has its entities reversed so the template writes the
                    // article's markup as HTML rather than as escaped text.
                    news.Html = UHtml.UnHtml(news.Html);
                    news.keywords = UHtml.UnHtml(news.keywords);
                    news.description = UHtml.UnHtml(news.description);
                    news.Title = UHtml.UnHtml(news.Title);
                    news.OfficalKey = UHtml.UnHtml(news.OfficalKey);
                    render.Put("offNews", news);
                    render.Show("news.svt");
                }
                else
                {
                    // Each entry is a news category key. "list" is special: GetNewsAllToSite
                    // applies no category filter for it, so it lists every article of the site.
                    string[] siteType = { "list", "zixun", "gonglue", "xinde", "huodong", "ziliao" };

                    // The page size comes from the "pagesize" request value and defaults to 10.
                    int pagesize = XY.ToInt(context.Request.Params["pagesize"], 10);
                    int count2 = pagesize;

                    /*==================如果是列表页面或者 分页面板====================*/
                    string sites = context.Request.RawUrl;

                    foreach (string item in siteType)
                    {
                        pattern = "/" + _templatname + "/" + item + "-(.*).html";
                        // A category URL counts either with a suffix ("zixun-3.html") or bare
                        // ("zixun.html"). For the bare form the query string is dropped before the
                        // comparison.
                        if (Regex.IsMatch(context.Request.RawUrl, pattern, RegexOptions.IgnoreCase) ||
                            context.Request.RawUrl.Split(new char[] { '?' })[0] == "/" + _templatname + "/" + item + ".html")
                        {
                            string[] parama = _templatpath.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                            int _pageIndex = 1;
                            if (parama.Length > 1)
                            {
                                // "list-3" gives page 3. A bare category URL keeps page 1.
                                _pageIndex = XY.ToInt(parama[1]);
                            }



                            int __count = 0;
                            // __count receives the total number of matching rows, which the
                            // template gets as "newscount" for paging.
                            IList<xy_offiicail_news> __news = offciCreate.GetNewsAllToSite(offc.ID, item, count2, _pageIndex, out __count);

                            render.Put("news", __news);
                            render.Put("newscount", __count);
                            render.Put("page", item);
                            render.Put("pageIndex", _pageIndex);
                            render.Put("pageSize", count2);

                            render.Put("TempPage", "list");
                            render.Show("list.svt");
                            // The return stops the loop and keeps the "other" template from also
                            // being shown.
                            return;
                        }
                    }
                    /*==================如果是列表页面或者 分页面板====================*/
                    render.Put("TempPage", "other");
                    // Any remaining path picks its template by name, e.g. "/abc/about.html"
                    // renders "about.svt". A missing file surfaces as the FileNotFoundException
                    // raised in TemplateRender.Show.
                    render.Show(_templatpath + ".svt");

                }
            }
        }
    }
}
