/*
 * Manages static copies of three pages, keyed index, game and service. Produce writes a copy as an
 * .aspx file under /html/ and adds rewrite rules to /config/Rewriter.config; UnProduce removes
 * both the rules and the file; PutSet reports which pages currently have a copy. Each change loads
 * the rule list with XmlD, edits it in memory and saves the whole list back with XmlE. DoStatic
 * picks Produce or UnProduce from the request's "type" and "page" parameters.
 */
using System.Collections.Generic;

using System.Text;
using System.Web;
using System.Web.UI;
using System.Xml.Serialization;
using System.Collections;
using System.IO;

using com.ixvavia.business;
namespace com.ixvavia.modulecontrol.Staticpage
{
    /// <summary>
    /// Status labels that PutSet assigns to each page entry.
    /// </summary>
    struct PageStateStruct
    {
        internal static string IsStatic="静态页面";
        internal static string IsDynamic="动态即时页面";
    }
    class PageStatic
    {
        public string name { get; set; }
        public string state { get; set; }
        public string key { get; set; }
    }

    /// <summary>
    /// One rewrite entry; Produce and UnProduce identify entries by exact string comparison on
    /// LookFor or SendTo.
    /// </summary>
    public class RewriterRule
    {
        public string LookFor { get; set; }
        public string SendTo { get; set; }
    }
    public class RewriterConfig
    {
        public List<RewriterRule> Rules { get; set; }
    }
    public class StaticManage
    {
 
        /// <summary>
        /// Any "type" other than produce or unproduce gets a fixed message instead of a status
        /// code.
        /// </summary>
        internal string DoStatic(System.Web.HttpContext contxt)
        {
            string reqMethod = contxt.Request.Params["type"];
            string pageName = "";
            switch (reqMethod)
            {
                case "produce":
                    pageName = contxt.Request.Params["page"];
                    return Produce(pageName, contxt);
                case "unproduce":
                    pageName = contxt.Request.Params["page"];
                    return UnProduce(pageName, contxt);
            }
            return "暂不支持这个页面的静态化";
        }

        /// <summary>
        /// The old file is deleted first because FileMode.CreateNew throws when the file already
        /// exists; FileShare.None blocks other readers during the write.
        /// </summary>
        private void XmlE(HttpContext contxt, RewriterConfig rc)
        {
            //Rewriter.config
            string rl = contxt.Request.MapPath("/config/Rewriter.config");
            if (File.Exists(rl))
            {
                File.Delete(rl);
            }
            FileStream rf = new FileStream(rl, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write, System.IO.FileShare.None);
            XmlSerializer serializer = new XmlSerializer(typeof(RewriterConfig));
            serializer.Serialize(rf, rc);
            rf.Close();
        }
        /// <summary>
        /// Returns null when the config file does not exist yet; both callers then start from an
        /// empty rule list.
        /// </summary>
        private RewriterConfig XmlD(HttpContext contxt)
        {
            //Rewriter.config
            string rl = contxt.Request.MapPath("/config/Rewriter.config");
            if (!File.Exists(rl))
            {
                return null;
            }
            FileStream rf = new FileStream(rl, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            XmlSerializer serializer = new XmlSerializer(typeof(RewriterConfig));
            RewriterConfig rcs = (RewriterConfig)serializer.Deserialize(rf);
            rf.Close();
            return rcs;
        }

        /// <summary>
        /// If /html/ is missing, it is created and all three pages are listed as dynamic. Otherwise
        /// each page is listed as static only when its copy (default.aspx, games.aspx,
        /// service.aspx) exists. The list is handed to page under the key "pages".
        /// </summary>
        internal void PutSet(Account page)
        {
            System.Collections.Generic.IList<PageStatic> staticss = new System.Collections.Generic.List<PageStatic>();
            string path = page.MapPath("/html/");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
                staticss.Add(new PageStatic() { name = "首页", key = "index", state = PageStateStruct.IsDynamic });
                staticss.Add(new PageStatic() { name = "游戏大厅", key = "game", state = PageStateStruct.IsDynamic });
                staticss.Add(new PageStatic() { name = "客服中心", key = "service", state = PageStateStruct.IsDynamic });
            }
            else
            {
                if (System.IO.File.Exists(path + "\\default.aspx"))
                    staticss.Add(new PageStatic() { name = "首页", key = "index", state = PageStateStruct.IsStatic });
                else
                    staticss.Add(new PageStatic() { name = "首页", key = "index", state = PageStateStruct.IsDynamic });

                if (System.IO.File.Exists(path + "\\games.aspx"))
                    staticss.Add(new PageStatic() { name = "游戏大厅", key = "game", state = PageStateStruct.IsStatic });
                else
                    staticss.Add(new PageStatic() { name = "游戏大厅", key = "game", state = PageStateStruct.IsDynamic });

                if (System.IO.File.Exists(path + "\\service.aspx"))
                    staticss.Add(new PageStatic() { name = "客服中心", key = "service", state = PageStateStruct.IsStatic });
                else
                    staticss.Add(new PageStatic() { name = "客服中心", key = "service", state = PageStateStruct.IsDynamic });
            }
            page.Put("pages",staticss);
        }
        /// <summary>
        /// Returns "200" for every page value, including unknown ones, which write nothing.
        /// </summary>
        string Produce(string page, HttpContext contxt)
        {
            string path = contxt.Request.MapPath("/html/");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string url = "";
            string file = "";
            // app.Setting("sys_site") gives the site host that the source pages are requested
            // from.
            string pathurl = "http://" + app.Setting("sys_site");
            bool rule = false;

            RewriterConfig rcs = XmlD(contxt);
            if (rcs == null)
            {
                rcs = new RewriterConfig();
                rcs.Rules = new System.Collections.Generic.List<RewriterRule>();
            }
            switch (page)
            {
                case "index":
                    // Only the "/" rule is looked for; if it exists, none of the three index rules
                    // is added again.
                    foreach (RewriterRule r in rcs.Rules)
                    {
                        if (r.LookFor == "/")
                        {
                            rule = true;
                            break;
                        }
                    }
                    if (!rule)
                    {
                        // With an empty config, producing index adds three rules: "/",
                        // "/default.html" and "/index.html", all sent to /html/default.aspx.
                        rcs.Rules.Add(new RewriterRule() { LookFor = "/", SendTo = "/html/default.aspx" });
                        rcs.Rules.Add(new RewriterRule() { LookFor = "/default.html", SendTo = "/html/default.aspx" });
                        rcs.Rules.Add(new RewriterRule() { LookFor = "/index.html", SendTo = "/html/default.aspx" });
                    }
                    // The text returned for the page's .html URL becomes the body of the static
                    // copy.
                    url = XY.GetUrlByStream(pathurl + "/index.html", "UTF-8");
                    file = path + "\\default.aspx";
                    // the copy starts with a Page directive: Mono cannot compile a page without one (#line 0)
                    File.WriteAllText(file, "<%@ Page Language=\"C#\" %>" + url, Encoding.GetEncoding("UTF-8"));
                    // The rule list is saved after the copy is written, so the new rule points at
                    // an existing file.
                    XmlE(contxt, rcs);
                    break;
                case "game":
                    foreach (RewriterRule r in rcs.Rules)
                    {
                        if (r.LookFor == "/games.html")
                        {
                            rule = true;
                            break;
                        }
                    }
                    if (!rule)
                    {
                        rcs.Rules.Add(new RewriterRule() { LookFor = "/games.html", SendTo = "/html/games.aspx" });
                    }
                    url = XY.GetUrlByStream(pathurl + "/games.html", "UTF-8");
                    file = path + "\\games.aspx";
                    File.WriteAllText(file, "<%@ Page Language=\"C#\" %>" + url, Encoding.GetEncoding("UTF-8"));
                    XmlE(contxt, rcs);
                    break;
                case "service":
                    foreach (RewriterRule r in rcs.Rules)
                    {
                        if (r.LookFor == "/service.html")
                        {
                            rule = true;
                            break;
                        }
                    }
                    if (!rule)
                    {
                        rcs.Rules.Add(new RewriterRule() { LookFor = "/service.html", SendTo = "/html/service.aspx" });
                    }
                    url = XY.GetUrlByStream(pathurl + "/service.html", "UTF-8");
                    file = path + "\\service.aspx";
                    File.WriteAllText(file, "<%@ Page Language=\"C#\" %>" + url, Encoding.GetEncoding("UTF-8"));
                    XmlE(contxt, rcs);
                    break;
                default:
                    break;
            }
            return "200";
        }

        /// <summary>
        /// Returns "200" for every page value; unknown values change nothing.
        /// </summary>
        string UnProduce(string page, HttpContext contxt)
        {
            string path = contxt.Request.MapPath("/html/");
            // Creating the directory first means File.Delete below cannot throw
            // DirectoryNotFoundException; File.Delete does not throw when only the file is
            // missing.
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string file = "";

            RewriterConfig rcs = XmlD(contxt);
            if (rcs == null)
            {
                rcs = new RewriterConfig();
                rcs.Rules = new System.Collections.Generic.List<RewriterRule>();
            }
            switch (page)
            {
                case "index":
                    // Iterating backwards keeps RemoveAt from shifting entries that are still to
                    // be checked. Every rule targeting the page is removed, including all three
                    // index rules.
                    for (int i = rcs.Rules.Count - 1; i >= 0; i--)
                    {
                        if (rcs.Rules[i].SendTo == "/html/default.aspx")
                        {
                            rcs.Rules.RemoveAt(i);
                        }
                    }
                    file = path + "default.aspx";
                    File.Delete(file);
                    XmlE(contxt, rcs);
                    break;
                case "game":
                    for (int i = rcs.Rules.Count - 1; i >= 0; i--)
                    {
                        if (rcs.Rules[i].SendTo == "/html/games.aspx")
                        {
                            rcs.Rules.RemoveAt(i);
                        }
                    }
                    file = path + "games.aspx";
                    File.Delete(file);
                    XmlE(contxt, rcs);
                    break;
                case "service":
                    for (int i = rcs.Rules.Count - 1; i >= 0; i--)
                    {
                        if (rcs.Rules[i].SendTo == "/html/service.aspx")
                        {
                            rcs.Rules.RemoveAt(i);
                        }
                    }
                    file = path + "service.aspx";
                    File.Delete(file);
                    XmlE(contxt, rcs);
                    break;
                default:
                    break;
            }
            return "200";
        }
    }
}
