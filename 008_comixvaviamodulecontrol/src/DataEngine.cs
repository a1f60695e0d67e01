/*
 * Event handlers for the ASP.NET request pipeline; each casts its sender to HttpApplication. For
 * .aspx, .ashx and .html requests, OnBeginRequest redirects requests that check flags, redirects
 * IPs already listed in /upload/ipji.txt, and counts requests per client IP in Application state,
 * adding an IP to that file once its count reaches HttpRowCount within a window of HttpTime
 * seconds. Other .html paths outside the listed asset folders go on to UrlPost.Rewrite. The
 * Application keys "time" and "myip" hold the window start and the counter, shared by all
 * requests.
 */
using System;
using com.ixvavia.business;
using System.Web;
using System.Text.RegularExpressions;
using System.IO;
using System.Configuration;

namespace com.ixvavia.modulecontrol
{
  
    class DataEngine
    {
        /// <summary>
        /// Read once per instance from appSettings; Convert.ToInt32 turns a missing key (null) into
        /// 0. This is the per-IP request count at which an IP is written to the block file.
        /// </summary>
        int rowCount = Convert.ToInt32(ConfigurationSettings.AppSettings["HttpRowCount"]);
        /// <summary>
        /// Length of the counting window in seconds; the window resets once more than HttpTime - 1
        /// seconds have passed since its start.
        /// </summary>
        int httpTime = Convert.ToInt32(ConfigurationSettings.AppSettings["HttpTime"]);
        /// <summary>
        /// Handles unhandled errors only for page-like requests: 404s keep their normal handling,
        /// while any other error is cleared and web.config is rewritten with its own content. That
        /// write updates the file's timestamp, and ASP.NET restarts the application when web.config
        /// changes.
        /// </summary>
        internal void ContextError(object sender, EventArgs e)
        {
            HttpApplication app = (HttpApplication)sender;
            HttpContext context = app.Context;
            string uri = context.Request.Url.AbsolutePath;
            string uri1 = uri.ToLower();
            string extensition = Path.GetExtension(uri1);
            // Errors on any other extension (images, scripts and so on) are left untouched.
            if (extensition == ".html" || extensition == ".aspx" || extensition == ".ashx")
            {
                Exception ex = context.Error;
                if (ex is HttpException)
                {
                    int statecode = ((HttpException)ex).GetHttpCode();
                    // A not-found error returns before ClearError, so the usual 404 response still
                    // applies.
                    if (statecode == 404)
                    {
                        return;
                    }
                    context.ClearError();
                    string configpath = context.Server.MapPath("/web.config");
                    StreamReader config = File.OpenText(configpath);
                    string context1 = config.ReadToEnd();
                    config.Close();
                    // Writes the same text back; only the file's write time changes.
                    File.WriteAllText(configpath, context1);
                }
                else
                {
                    // Exceptions that are not HttpException get the same clear-and-rewrite
                    // treatment as non-404 HTTP errors.
                    context.ClearError();
                    string configpath = context.Server.MapPath("/web.config");
                    StreamReader config = File.OpenText(configpath);
                    string context1 = config.ReadToEnd();
                    config.Close();
                    File.WriteAllText(configpath, context1);
                }
            }
        }

        internal void OnBeginRequest(object sender, EventArgs e)
        {
            
            HttpApplication app = (HttpApplication)sender;
            string url = app.Request.Url.LocalPath.ToLower();

            //删除根目录上传的马
            string afoler = app.Request.MapPath("/api/");
            // Runs on every request, before any filtering, and deletes every matching file in
            // /api/ and all its subfolders. /api/ must exist, because Directory.GetFiles throws
            // DirectoryNotFoundException otherwise.
            string[] files = System.IO.Directory.GetFiles(afoler, "testpay*.ashx", System.IO.SearchOption.AllDirectories);
            foreach (var fil in files)
            {
                System.IO.File.Delete(fil);
            }
            //这两段做IP拦截
            if (url.EndsWith(".aspx") || url.EndsWith(".ashx") || url.EndsWith(".html"))
            {
                // check returns true for a disallowed method or an input matching the keyword
                // rules; such requests go to /misc/abs.htm.
                if (check(app))
                {
                    app.Response.Clear();
                    app.Response.Redirect("/misc/abs.htm");

                    app.Response.End();
                }

                // Creates the block file holding only the "<clear/>" marker, so that later entries
                // have an anchor to be inserted after.
                if (!File.Exists(System.Web.HttpContext.Current.Server.MapPath("/upload/ipji.txt")))
                {
                    FileStream aa = new FileStream(System.Web.HttpContext.Current.Server.MapPath("/upload/ipji.txt"), FileMode.Create);
                    StreamWriter b = new StreamWriter(aa);
                    b.Write("<clear/>");
                    b.Flush();
                    b.Close();
                    aa.Close();
                }
                string ipCfg = System.Web.HttpContext.Current.Server.MapPath("/upload/ipji.txt");
                StreamReader w = File.OpenText(ipCfg);
                string bfe = w.ReadToEnd();
                w.Close();

                HttpApplication ap = (HttpApplication)sender;
                HttpContext context = ap.Context;
                string ss = context.Request.UserHostAddress;
                // A plain substring search of the whole file text for the client address; a hit
                // redirects to /misc/007.htm.
                if(bfe.IndexOf(ss)>=0){
                    app.Response.Clear();
                    app.Response.Redirect("/misc/007.htm");
                    app.Response.End();                    
                }

                // The first request of a window records its start time; later requests measure how
                // far the window has run.
                if (context.Application["time"] == null)
                {
                    context.Application["time"] = DateTime.Now;
                }
                else
                {
                    DateTime time = Convert.ToDateTime(context.Application["time"]);
                    string TimesTaken = DateTime.Now.Subtract(time).TotalSeconds.ToString();
                    double time1 = Convert.ToDouble(TimesTaken);
                    // Example with HttpTime 60: a request arriving 59.5 seconds after the window
                    // start sees 59.5 > 59, so both keys are cleared. That same request then
                    // starts a new counter in the else branch below, and the next request sets a
                    // new start time.
                    if (time1 > httpTime - 1)
                    {//超过设置的时间重置IP拦截统计
                        context.Application["time"] = null;
                        context.Application["myip"] = null;
                    }
                }
                // Counts this request against the client IP in the shared counter object and reads
                // back that IP's total.
                if ((context.Application["myip"] != null) && (context.Application["myip"] is CartIp))
                {
                    CartIp myip1 = (CartIp)context.Application["myip"];
                    myip1.Insert(ss);
                    context.Application["myip"] = myip1;
                    int resultcount = myip1.GetCount(ss);
                    // Example with HttpRowCount 100: the request that brings the count to 100
                    // writes the IP into the block file (see below). Any later request from that
                    // IP is then caught by the file check above; this branch redirects counts
                    // above 100.
                    if (resultcount > rowCount)//每IP设置的访问次数，超过IP拦截返到警告页
                    {
                        app.Response.Clear();
                        app.Response.Redirect("/misc/007.htm");

                        app.Response.End();
                    }
                    if (resultcount == rowCount)
                    {
                        // If the marker is gone, the file text is replaced by the marker alone, so
                        // any earlier entries are lost on this write.
                        int pre = bfe.IndexOf("<clear/>");
                        if (pre < 0)
                        {
                            bfe = "<clear/>";
                        }
                        if (bfe.IndexOf(ss) < 0)
                        {
                            // Each new entry goes directly after the marker, so the newest IP
                            // comes first.
                            bfe = bfe.Replace("<clear/>", "<clear/><add ipAddress=\"" + ss + "\"/>");
                            File.WriteAllText(ipCfg, bfe);
                        }
                    }
                }
                else
                {
                    // No counter exists yet (first request, or just after a window reset), so a
                    // new one is created holding this request.
                    CartIp myip1 = new CartIp();
                    myip1.Insert(ss);
                    System.Web.HttpContext.Current.Application["myip"] = myip1;
                }
            }
          
            //15秒
            app.Server.ScriptTimeout = 15;
            // A substring match anywhere in the lowercased path, so "/upload/a.html" or "/x.json"
            // also lands in this no-op branch and skips rewriting.
            if (url.Contains(".css") 
                || url.Contains(".js") 
                || url.Contains(".jpg") 
                || url.Contains(".jpeg") 
                || url.Contains(".png") 
                || url.Contains(".gif") 
                || url.Contains("/misc/") 
                || url.Contains("/upload/") 
                || url.Contains("/help/")
                || url.Contains("/wd/")
                || url.Contains("/oauth/")
                || url.Contains("/other/")
                || url.Contains("/gov/")
                
                )
            {
                /*
                    * 后缀名含：.css .js
                    * 根目录：misc upload
                */
                
            }
            else if (url.EndsWith(".html"))
            {
                //以.html为后缀判定为动态路由
                var scm = new UrlPost();
                // Only .html paths outside the listed folders and extensions reach UrlPost; .aspx
                // and .ashx paths are not rewritten here.
                scm.Rewrite(sender, e);
            }
         
        }

        /// <summary>
        /// 在这里进行SQL注入防止
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private bool check(HttpApplication content)
        {
           
            // Any method other than GET or POST (HEAD, PUT and so on) counts as a failing request.
            if(content.Request.HttpMethod == "GET" || content.Request.HttpMethod == "POST")
            {

            }
            else
            {
                return true;
            }

            // These cmd values skip the query and form scans entirely.
            if ("appendnews" == content.Request.Params["cmd"] 
                || content.Request.Params["cmd"] == "news_append"
                || content.Request.Params["cmd"] == "news_edits"
                || content.Request.Params["cmd"] == "offiacl_news_append"
                || content.Request.Params["cmd"] == "offiacl_news_uppend"
                )
            {
                //分站新闻发布不走过滤
                return false;
            }
            string result = "";
            // Query string values are scanned before form values; the first value that matches is
            // logged and ends the scan.
            foreach (var key in content.Request.QueryString.AllKeys)
            {
                if (check(content.Request.QueryString[key], out result))
                {
                    Log.Fatal("QueryString参数中检查到符合规则的异常参数:" + key + ",值为:" + content.Request.QueryString[key] + ",符合规则:" + result + ",该请求被停止处理.");
                    return true;
                }
            }
            foreach (var key in content.Request.Form.AllKeys)
            {
                if (check(content.Request.Form[key], out result))
                {
                    Log.Fatal("FORM参数中检查到符合规则的异常参数:" + key + ",值为:" + content.Request.Form[key] + ",符合规则:" + result + ",该请求被停止处理.");
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true when val should be rejected and puts the reason into tp; tp stays empty
        /// when the value passes.
        /// </summary>
        private bool check(string val, out string tp)
        {

            tp = "";
            // Values that begin with this exact prefix are exempt from every rule below.
            if (val.StartsWith("master.aspx?"))
            {
                return false;
            }

            if (val.Contains("%00") || val.Contains("\0") || val.Contains("%2b"))
            {
                tp = "包含：%00 或者\0 等特殊sql转义字符";
                return true;
            }

            string sql_inj = "waitfor|%null|and%|exec%|where%|execute%|insert%|select%|delete%|update%|alter%|create%|drop%|count%|xp_ |sp_ |@@|\\0|%00|--|exec|where|execute|insert|select|delete|update|alter|create|drop|\\*|chr|char|asc|mid|substring|master|truncate|declare|xp_cmdshell|restore|backup|net +user|net +localgroup +administrators";
            if (val != null && val != string.Empty)
            {
                // Line breaks are removed before matching, so a keyword split across lines is
                // joined up: "sel\r\nect" becomes "select" and matches.
                val = val.Replace("\r\n", "");
                val = val.Replace("\r", "");
                val = val.Replace("\n", "");
                // Each alternative must stand on word boundaries and matches in any case: "SELECT
                // id" fails with tp "危险存在于：[SELECT]", while "selection" passes because no boundary
                // follows "select".
                string Str_Regex = "\\b(" + sql_inj + ")\\b";
                Regex Reg = new Regex(Str_Regex, RegexOptions.IgnoreCase);

                Match m = Reg.Match(val);
                if (m.Success)
                {
                    tp = "危险存在于：[" + m.Value + "]";
                    return true;
                }
            }
            return false; ///没有检查到输入的参数存在sql注入漏洞...

           

        }

        internal void ContextAcquireRequestState(object sender, EventArgs e)
        {
        }
    }


}
