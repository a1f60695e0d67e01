/*
 * Builds and manages generated pages under /zdy. CreateFile and addgai copy a page template into
 * /zdy/<name>/, copy posted media files into its datas subfolder under numbered names, and fill
 * placeholders in cpx.htm. CreateFile then either records the page in youxiurl or, when a game is
 * posted, records a zip in youxixiazai, zips the folder and removes it. Listing methods page
 * through youxitankuang, youxiurl and youxixiazai or walk the /zdy folder tree, and delete methods
 * remove rows and the files they point to. The class keeps no state: each method opens its own
 * engine and builds SQL by concatenation, passing strings through Esc and VIP numbers through Num.
 */
using System;
using System.Web;
using System.Collections.Specialized;
using System.Text;
using System.IO;
using com.ixvavia.DB.Interface;
using System.Data;
using com.ixvavia.engine;
using com.ixvavia.system.ZipHelper;
using com.ixvavia.business.View.Account;
using com.ixvavia.database;

namespace com.ixvavia.business.View.Sociaty
{
    public class Append
    {
        /// <summary>
        /// 添加新录屏
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string CreateFile(HttpContext context)
        {
            // The reply is one of several things: a language message for a missing game, server or
            // title; a Chinese error text for a duplicate title or folder clash; "200" or "0" for
            // a page record; or success text for a zip, with a download link when gai is "gai".
            // The order matters: the template must be in todir before Config2 and Config or
            // Configs edit cpx.htm, and the zip is only built after its row is inserted.
            IDataBase DB = EngineFactory.CreateEngine();
            NameValueCollection form = sdk.Form(context.Request.Form);
            // A gai value of "gai" selects the /misc/cpxx/ template and Configs, which also fills
            // the game, server and user ids. Any other value, including null, uses /misc/cpx/ and
            // Config.
            string gai = form["gai"];
            string gameid = form["compgame"];
            // "-1" is the unselected choice and stops here. A missing field gives null and passes,
            // which matters at the folder check and at the later choice between youxiurl and
            // youxixiazai.
            if (gameid == "-1") return Lng.Lang("MSG-0168");
            string serverid = form["compserver"]; //服
            if (serverid == "-1") return Lng.Lang("MSG-0169");
            string title = form["txtName"];
            if(string.IsNullOrEmpty(title)) return Lng.Lang("MSG-0170");
            title = title.Trim();
            // The title must be unused in both youxiurl.name and youxixiazai.name. youxixiazai
            // rows store title2 rather than title (see the insert below), so for download pages
            // this compares against the converted name.
            DataSet dm = DB.QueryDataSet("select name from youxiurl where name='" + Esc(title) + "'" + " union select name from youxixiazai where name='" + Esc(title) + "'");
            if (dm.Tables[0].Rows.Count > 0)
            {
                return "网页名称有重复，请改变名称。";
            }
            
            // title2, from XY.GetChineseSpell, names the folder, so two different titles that give
            // the same title2 share one folder.
            string title2 = XY.GetChineseSpell(title);
            //生成文件目录名
            string todir = HttpContext.Current.Server.MapPath("/zdy/" + title2 + "/");
            //判断文件夹是否已存在
            if (!Directory.Exists(todir))
            {
                Directory.CreateDirectory(todir); //以不存在，创建
            }
            else
            {
                // An existing folder is refused only when compgame is absent. Otherwise it is
                // reused, and its template files are replaced by CopyT or CopyTs.
                if (gameid == null)  //存在
                    return "生成的文件有重名，请改变名称或加数字后缀。";
            }
            //复制目录
            if (gai == "gai")
            {
                CopyTs(context, todir);
            }
            else
            {
                CopyT(context, todir);
            }
            // CreateDirectory leaves an existing datas folder and its files in place.
            Directory.CreateDirectory(todir + "/datas/");
            //复制文件
            string flash = ""; string _html_code = "";
            // index counts only accepted values, so copied files are named 1, 2, 3 and so on
            // without gaps, even when a File field is empty or fails IsMediaPath.
            int index = 0;
            // Every form key starting with "File" is treated as a media path, in the order AllKeys
            // lists them.
            for (int i = 0; i < form.AllKeys.Length; i++)
            {
                if (form.AllKeys[i].StartsWith("File"))
                {
                    string name = form.AllKeys[i];
                    string value = form[name];
                    if (value.Length > 0)
                    {
                        // A value such as "/a/b/c/clip.swf" splits into "", "a", "b", "c" and
                        // "clip.swf". IsMediaPath skips the value if any of parts 1 to 4 is empty,
                        // "." or "..", or holds an invalid file-name character.
                        string[] fn = value.Split('/');
                        if (!IsMediaPath(fn)) continue;
                        index++; //位置下标
                        // ext keeps the dot and is cut from the whole value, e.g. ".swf" for the
                        // example above.
                        string ext = value.Substring(value.LastIndexOf('.'));
                        // Only the first three folders are mapped. The trailing slash keeps a
                        // separator at the end of d.FullName, so fn[4] can be appended directly.
                        string oldUrl = "/" + fn[1] + "/" + fn[2] + "/" + fn[3] + "/";
                        string sUrl = context.Server.MapPath(oldUrl);
                        DirectoryInfo d = new DirectoryInfo(sUrl);
                        string curFile = d.FullName + fn[4];
                        // Comparing against the target skips copying a file onto itself, e.g. when
                        // a posted path already is this page's datas/1.swf at position 1.
                        // File.Copy here does not overwrite, so the target name must not already
                        // exist in a reused datas folder.
                        string toFile = todir + @"datas\" + index + ext;
                        if (curFile != toFile)
                        {
                            System.IO.File.Copy(d.FullName + fn[4], todir + "/datas/" + index + ext);
                        }
                        // Once the trailing comma is removed below, two files give
                        // "'1.swf','2.mp4'", which replaces the <flash> placeholder.
                        flash += "'" + index + ext + "',";
                        _html_code += SriteCode(index + ext, index);
                    }
                }
            }
            if (flash.EndsWith(",")) flash = flash.Substring(0, flash.Length - 1);
            // Config2 inserts the per-file blocks into {cpx_html}. Config or Configs then rewrite
            // the same file for the remaining placeholders, each reading what the previous step
            // wrote.
            Config2(todir, _html_code);
            if (gai != "gai")
            {
                Config(context, todir, flash, title);
            }
            else
            {
                // uid is the logged-in account's ID, taken from Account.Account.LoginUser.
                Configs(context, todir, flash, title,gameid,serverid,Account.Account.LoginUser.ID.ToString());
            }
                //杠拓  //重新修改地址
                string url = "/zdy/" + title2 + "/cpx.htm";
                string fm = form["url"];
                string fu = form["compserver"];
                string game = form["compgame"];
                // An empty or absent compgame keeps the folder as a page and records it in
                // youxiurl. Any selected game turns it into a zip download instead.
                if (game == "" || game == null)
                {
                    // dizhi holds the web path of cpx.htm and url holds the physical folder; del
                    // later reads url to delete that folder. The DB.Append result counts as
                    // success when it is positive.
                    string sql = "insert into youxiurl (name,dizhi,url,fu,game)values('" + Esc(title) + "','" + Esc(url) + "','" + Esc(todir) + "','" + Esc(fu) + "','" + Esc(game) + "') ; SELECT max(id) FROM youxiurl";
                    if (DB.Append(sql) > 0)
                    {
                        return "200";
                    }
                    else
                    {
                        return "0";
                    }
                }
                //导拓  //重新修改地址
                else
                {
                    // The zip sits beside the folder, e.g. /zdy/abc.zip for the folder /zdy/abc.
                    string zip = HttpContext.Current.Server.MapPath("/zdy/" + title2 + ".zip");
                    // The columns are swapped relative to youxiurl: url holds the web path of the
                    // zip and dizhi its physical path, which delXiazai deletes. name stores
                    // title2.
                    string sql = "insert into youxixiazai (name,url,dizhi,fu,game)values('" + Esc(title2) + "','/zdy/" + Esc(title2) + ".zip','" + Esc(zip) + "','" + Esc(fu) + "','" + Esc(game) + "') ; SELECT max(id) FROM youxixiazai";
                    if (DB.Append(sql) > 0)
                    {
                        // The folder is zipped only after its row is inserted and is then removed,
                        // so afterwards a download page exists only as the zip file.
                        new BFSystem().ZipFile(HttpContext.Current.Server.MapPath("/zdy/" + title2), zip);
                        //删除文件夹下所有文件
                        string paths = HttpContext.Current.Server.MapPath("/zdy/" + title2);
                        // Subfolders such as static and datas, and then loose files, are removed
                        // before the folder itself.
                        if (Directory.GetDirectories(paths).Length > 0)
                        {
                            foreach (string dirs in Directory.GetDirectories(paths))
                            {
                                //删除所有子文件夹
                                Directory.Delete(dirs, true);
                            }
                        }
                        if (Directory.GetFiles(paths).Length > 0)
                        {
                            foreach (string dirs in Directory.GetFiles(paths))
                            {
                                //删除文件
                                System.IO.File.Delete(dirs);
                            }
                        }
                        // Directory.Delete with recursion removes the now emptied folder. The
                        // reply then depends only on gai.
                        Directory.Delete(paths, true);
                        if (gai != "gai")
                        {
                            return "生成成功";
                        }
                        else
                        {
                            // With gai the reply is HTML holding a link to the new zip.
                            return "生成成功, 可立即 &nbsp;<a href=\"/zdy/" + title2 + ".zip\" style=\"color:Blue\">下载</a>";
                        }
                    }
                    else
                    {
                        return "0";
                    }
                }
        }
        /// <summary>
        /// 生成页面配置
        /// </summary>
        /// <param name="todir"></param>
        /// <param name="flash"></param>
        private void Config(HttpContext context, string todir, string flash, string title)
        {
             // 读取文本
            FileInfo fileinfo = new FileInfo(todir + "cpx.htm");
            // Reads all of cpx.htm and closes the reader before the writer reopens the same path.
            // The title is HTML-encoded, and <domain> gets the sys_site setting plus "/", so an
            // empty setting gives "//" and "site" gives "site/". The file is rewritten in full as
            // UTF-8.
            StreamReader stream = new StreamReader(fileinfo.FullName);
            string text = stream.ReadToEnd();
            stream.Close();
            string sys_site = app.Setting("sys_site");
            text = text.Replace("<flash>", flash).Replace("<titlepage>", HttpUtility.HtmlEncode(title)).Replace("<domain>", (sys_site == "" ? "/" : sys_site) + "/");
            StreamWriter sw = new StreamWriter(fileinfo.FullName, false, System.Text.Encoding.GetEncoding("utf-8"));
            sw.Write(text);
            sw.Close();
        }
        /// <summary>
        /// 生成全屏或大屏页面配置
        /// </summary>
        /// <param name="todir"></param>
        /// <param name="flash"></param>
        private void Configs(HttpContext context, string todir, string flash, string title,string gameid,string serverid,string uid)
        {
            // 读取文本
            FileInfo fileinfo = new FileInfo(todir + "cpx.htm");
            // Works like Config, and also fills <gid>, <sid> and <uid>, each HTML-encoded before
            // substitution.
            StreamReader stream = new StreamReader(fileinfo.FullName);
            string text = stream.ReadToEnd();
            stream.Close();
            string sys_site = app.Setting("sys_site");
            text = text.Replace("<flash>", flash).Replace("<titlepage>", HttpUtility.HtmlEncode(title)).Replace("<gid>", HttpUtility.HtmlEncode(gameid)).Replace("<sid>", HttpUtility.HtmlEncode(serverid)).Replace("<uid>", HttpUtility.HtmlEncode(uid)).Replace("<domain>", (sys_site == "" ? "/" : sys_site) + "/");
            StreamWriter sw = new StreamWriter(fileinfo.FullName, false, System.Text.Encoding.GetEncoding("utf-8"));
            sw.Write(text);
            sw.Close();
        }
        /// <summary>
        /// 写入页面嵌入代码
        /// </summary>
        /// <param name="todir"></param>
        /// <param name="_html_code"></param>
        private void Config2(string todir,string _html_code)
        {
            // 读取文本
            FileInfo fileinfo = new FileInfo(todir + "cpx.htm");
            // Only {cpx_html} is replaced, and the block HTML from SriteCode goes in without
            // encoding.
            StreamReader stream = new StreamReader(fileinfo.FullName);
            string text = stream.ReadToEnd();
            stream.Close();
            string sys_site = app.Setting("sys_site");
            text = text.Replace("{cpx_html}", _html_code);
            
            StreamWriter sw = new StreamWriter(fileinfo.FullName, false, System.Text.Encoding.GetEncoding("utf-8"));
            sw.Write(text);
            sw.Close();
        }
        /// <summary>
        /// 根据文件扩展名生产嵌入代码
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private string SriteCode(string name, int index)
        {
            // Each file gets a div with the classes "block" and "block<index>". Only names ending
            // in ".swf" also get an object/embed block pointing at datas/<name>, so
            // SriteCode("2.mp4", 2) returns "<div class='block block2'></div>". The relative url
            // resolves against the folder holding cpx.htm.
            string url = "datas/" + name;
            StringBuilder sb = new StringBuilder();
            sb.Append("<div class='block block" + index + "'>");
            if (name.EndsWith(".swf"))
            {
                sb.Append("<object codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=7,0,19,0\" classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\"" +
                    " class=\"s1\"><param name=\"quality\" value=\"high\"><param name=\"wmode\" value=\"transparent\"><param name=\"movie\" value=\"" + url + "\">" +
                    "<embed wmode=\"transparent\" type=\"application/x-shockwave-flash\" pluginspage=\"http://www.macromedia.com/go/getflashplayer\" allowscriptaccess=\"sameDomain\" quality=\"high\"" +
                    " mce_src=\"" + url + "\" src=\"" + url + "\" class=\"s1\" ></object>");
            }
            sb.Append("</div>");
            return sb.ToString();
        }
        /// <summary>
        /// 生成演示讲座
        /// </summary>
        /// <param name="context"></param>
        /// <param name="todir"></param>
        private void CopyT(HttpContext context, string todir)
        {
            // Copies cpx.htm and the top-level files of static from /misc/cpx/ into todir;
            // subfolders of static are not copied, since GetFiles does not recurse. The existing
            // cpx.htm is deleted first because File.Copy without an overwrite flag throws when the
            // target exists.
            NameValueCollection form = sdk.Form(context.Request.Form);
            string fromdir = context.Server.MapPath("/misc/cpx/");
            DirectoryInfo dir = new DirectoryInfo(fromdir);
            if (System.IO.File.Exists(todir + "cpx.htm"))
            {
                System.IO.File.Delete(todir + "cpx.htm");
            }
            //复制页面模板文件过去
            System.IO.File.Copy(dir.FullName + "cpx.htm", todir + "cpx.htm");
            string[] path = Directory.GetFiles(dir.FullName + "static");
            Directory.CreateDirectory(todir + "static\\");
            foreach (string a in path)
            {
                FileInfo fi = new FileInfo(a);
                string str = todir + "static\\" + fi.Name;
                // The target is deleted unless a folder of that name exists. File.Delete does
                // nothing when the file is missing, so the copy that follows can run on a reused
                // folder.
                if (!Directory.Exists(str)) System.IO.File.Delete(str);
                System.IO.File.Copy(fi.FullName, todir + "static\\" + fi.Name);
            }
            
        }

        /// <summary>
        /// 生成试听讲座
        /// </summary>
        /// <param name="context"></param>
        /// <param name="todir"></param>
        private void CopyTs(HttpContext context, string todir)
        {
            // Follows the same steps as CopyT but reads from /misc/cpxx/, the template CreateFile
            // uses when gai is "gai".
            NameValueCollection form = sdk.Form(context.Request.Form);
            string fromdir = context.Server.MapPath("/misc/cpxx/");
            DirectoryInfo dir = new DirectoryInfo(fromdir);
            if (System.IO.File.Exists(todir + "cpx.htm"))
            {
                System.IO.File.Delete(todir + "cpx.htm");
            }
            //复制页面模板文件过去
            System.IO.File.Copy(dir.FullName + "cpx.htm", todir + "cpx.htm");
            string[] path = Directory.GetFiles(dir.FullName + "static");
            Directory.CreateDirectory(todir + "static\\");
            foreach (string a in path)
            {
                FileInfo fi = new FileInfo(a);
                string str = todir + "static\\" + fi.Name;
                if (!Directory.Exists(str))
                {
                    System.IO.File.Delete(str);
                }
                System.IO.File.Copy(fi.FullName, todir + "static\\" + fi.Name);
            }
        }

        /// <summary>
        /// Takes the part of OldUri after its last backslash when a backslash appears past the
        /// first character, otherwise all of OldUri. If that part is not empty, the posted file
        /// ControlName is saved to url\NewName plus the extension after OldUri's last dot:
        /// "C:\x\a.png", "dir", "F", "3" saves as dir\3.png. The return value is always the empty
        /// string.
        /// </summary>
        private string File(string OldUri, String url, string ControlName, string NewName)
        {
            int PointIndex = 0;

            PointIndex = OldUri.IndexOf("\\");
            var ext = "";
            if (PointIndex > 0)
            {
                ext = OldUri.Substring(OldUri.LastIndexOf("\\"));
                ext = ext.Replace("\\", "").ToString();
            }
            else
            {
                ext = OldUri;
            }

            string File1Path = "";
            string NewFileName = "";
            string MapPath = "";
            HttpPostedFile File2 = HttpContext.Current.Request.Files[ControlName];
            if (ext != string.Empty)
            {
                File1Path = OldUri;
                NewFileName = File1Path.Substring(File1Path.LastIndexOf("."));
                File2.SaveAs(url + "\\" + NewName + NewFileName);
            }
            return MapPath;

        }

        public string ProcessRequest(HttpContext context)
        {
            HttpPostedFile File2 = HttpContext.Current.Request.Files["File1"];
            return "";
        }

        /// <summary>
        /// 获取游戏名称
        /// </summary>
        /// <returns></returns>
        public DataSet GetGameLian()
        {
            // Lists each distinct game name and id that at least one youxiurl row refers to. Rows
            // with an empty game are left out, and games with no xy_games match drop out of the
            // inner join.
            IDataBase DB = EngineFactory.CreateEngine();
            DataSet ds = DB.QueryDataSet("select xy_games.Name,youxiurl.game from youxiurl inner join xy_games on youxiurl.game=xy_games.ID where youxiurl.game<>'' group by xy_games.Name,youxiurl.game");
            return ds;
        }

        /// <summary>
        /// 根据游戏不同获取游戏大厅地址
        /// </summary>
        /// <param name="s">服务器</param>
        /// <param name="g">游戏</param>
        /// <returns></returns>
        public string GetGamezhi(string s, string g)
        {
            // Without a server, every youxitankuang row for game g is read, newest first. With a
            // server, only rows for that game and server are read, falling back to the rows stored
            // under game '-1' and server '-1' when none match. One row is then picked at random
            // (Next(0, 3) gives 0, 1 or 2 for three rows). A row with no matching youxiurl gives
            // an empty string through the left join, and no rows at all gives "无".
            IDataBase DB = EngineFactory.CreateEngine();
            DataSet ds;
            if (s=="" || s==null)
            {
                ds = DB.QueryDataSet("select youxiurl.dizhi from youxitankuang left JOIN youxiurl on youxitankuang.chuangid=youxiurl.id where youxitankuang.game ='" + Esc(g) + "' order by youxitankuang.id desc");
            }
            else
            {
                ds = DB.QueryDataSet("select youxiurl.dizhi from youxitankuang left JOIN youxiurl on youxitankuang.chuangid=youxiurl.id where youxitankuang.game ='" + Esc(g) + "' and youxitankuang.fu='" + Esc(s) + "'");
                if (ds.Tables[0].Rows.Count == 0)
                {
                    ds = DB.QueryDataSet("select youxiurl.dizhi from youxitankuang left JOIN youxiurl on youxitankuang.chuangid=youxiurl.id where youxitankuang.game ='-1' and youxitankuang.fu='-1'");
                }
            }
            if (ds.Tables[0].Rows.Count > 0)
            {
                Random rd = new Random();
                int i = rd.Next(0, ds.Tables[0].Rows.Count);
                return ds.Tables[0].Rows[i][0].ToString();
            }
            return "无";
        }

        /// <summary>
        /// 获取讲座表数据（推广窗）
        /// </summary>
        /// <returns></returns>
        public DataSet GetDataTGYM(HttpRequest Request,int shu, int ye, out int count)
        {
            IDataBase DB = EngineFactory.CreateEngine();

            // A gameid of "-1", "0" or null means no game filter.
            string gameid = XY.ToInt(XY.Q("gameid")).ToString();
            string serverid = Request.Params["compserver"];
            string sql = "";
            if (gameid != "-1" && gameid != null && gameid != "0")
            {
                sql = " and youxitankuang.game ='" + gameid + "'";
            }
            // serverid is added to sql here, but the unfiltered branch below does not use sql, so
            // the server filter only applies together with a game.
            if (serverid != "-1" && serverid != null)
            {
                sql += " and youxitankuang.fu ='" + Esc(serverid) + "'";
            }
            // The unfiltered listing combines youxitankuang rows with every youxiurl page that no
            // youxitankuang chuangid names; the latter carry the page id as id and empty game and
            // server names. UNION also drops duplicate rows, and count is the size of that union.
            if (gameid == "-1" || gameid == null || gameid == "0")
            {
                count = Convert.ToInt32(DB.QueryDataSet("select count(*) from (" + "select youxiurl.name,youxiurl.dizhi,youxiurl.url,youxitankuang.fu,youxitankuang.game,case when xy_games.name is NULL then '所有游戏' else xy_games.name end as gamemane,youxitankuang.xian,youxitankuang.id,cynelios.Name as funame" +
                " from youxitankuang left JOIN youxiurl on youxitankuang.chuangid=youxiurl.id left JOIN xy_games ON youxitankuang.game = xy_games.id  left JOIN cynelios on youxitankuang.fu=cynelios.id where 1=1" +
                " " +
                  "union select name,dizhi,url,fu,game,'' as gamename,xian,id,'' as funame from youxiurl where id not in (select chuangid from youxitankuang group by chuangid)" +
                  ")" +
                  "" +
                  " a").Tables[0].Rows[0][0].ToString());
                // Paging skips the first shu*(ye-1) ids in descending order and takes the next
                // shu; with shu 10 and ye 3 it skips 20 ids and returns ranks 21 to 30. For the
                // joined rows, missing game and server names show as fixed Chinese defaults.
                DataSet ds = DB.QueryDataSet("select  top " + shu + " * from (" + "select youxiurl.name,youxiurl.dizhi,youxiurl.url,youxitankuang.fu,youxitankuang.game,case when xy_games.name is NULL then '所有游戏' else xy_games.name end as gamemane,youxitankuang.xian,youxitankuang.id,case when cynelios.Name is NULL then '最新服' else cynelios.Name end as funame from youxitankuang left JOIN youxiurl on youxitankuang.chuangid=youxiurl.id left JOIN xy_games ON youxitankuang.game = xy_games.id  left JOIN cynelios on youxitankuang.fu=cynelios.id where 1=1" +

                " " +
                  "union select name,dizhi,url,fu,game,'' as gamename,xian,id,'' as funame from youxiurl where id not in (select chuangid from youxitankuang group by chuangid)" +
                  " " +
                  ") a where a.id not in (" +
                " select top (" + shu + "*(" + ye + "-1)) b.id from (select youxitankuang.id from youxitankuang union select id from youxiurl where id not in (select chuangid from youxitankuang group by chuangid) " +

                " " +
                  ") b order by b.id desc) order by a.id desc");
                return ds;
            }
            else
            {
                // The filtered listing reads only youxitankuang rows. sql is applied both to the
                // page and to the skipped-id subquery, so both count the same rows.
                string sqls = "select top " + shu + " youxiurl.name,youxiurl.dizhi,youxiurl.url,youxitankuang.fu,youxitankuang.game,case when xy_games.name is NULL then '所有游戏' else xy_games.name end as gamemane,youxitankuang.xian,youxitankuang.id,case when cynelios.Name is NULL then '最新服' else cynelios.Name end as funame from youxitankuang left JOIN youxiurl on youxitankuang.chuangid=youxiurl.id left JOIN xy_games ON youxitankuang.game = xy_games.id  left JOIN cynelios on youxitankuang.fu=cynelios.id where 1=1 " + sql + " and youxitankuang.id not in (" +
               "select top (" + shu + "*(" + ye + "-1)) id from  youxitankuang where 1=1 " + sql + " order by youxitankuang.id desc) order by youxitankuang.id desc";
                count = Convert.ToInt32(DB.QueryDataSet("select count(*) from (select youxiurl.name,youxiurl.dizhi,youxiurl.url,youxitankuang.fu,youxitankuang.game,case when xy_games.name is NULL then '所有游戏' else xy_games.name end as gamemane,youxitankuang.xian,youxitankuang.id,cynelios.Name as funame from youxitankuang left JOIN youxiurl on youxitankuang.chuangid=youxiurl.id left JOIN xy_games ON youxitankuang.game = xy_games.id  left JOIN cynelios on youxitankuang.fu=cynelios.id where 1=1 " + sql + ")a").Tables[0].Rows[0][0].ToString());
                DataSet ds = DB.QueryDataSet(sqls);
                return ds;
            }
        }

        /// <summary>
        /// 讲座及下载讲座
        /// </summary>
        /// <param name="shu">条数</param>
        /// <param name="ye">页数</param>
        /// <returns></returns>
        public DataSet GetDataXiazai(HttpRequest Request,int shu, int ye, out int count)
        {
            IDataBase DB = EngineFactory.CreateEngine();

            string gameid = XY.ToInt(XY.Q("gameid")).ToString();
            string serverid = Request.Params["compserver"];
            string sql = "";
            if (gameid != "-1" && gameid != null && gameid != "0")
            {
                sql = " and youxixiazai.game ='" + gameid + "'";
            }
            if (serverid != "-1" && serverid != null)
            {
                sql += " and youxixiazai.fu ='" + Esc(serverid) + "'";
            }
            // Uses the same game and server filter and the same paging as GetDataTGYM, over
            // youxixiazai alone. The game and fu columns come back as names from xy_games and
            // cynelios, and are null through the left joins when nothing matches.
            count = Convert.ToInt32(DB.QueryDataSet("select count(*) from youxixiazai left JOIN xy_games ON youxixiazai.game = xy_games.id  left JOIN cynelios on youxixiazai.fu=cynelios.id where 1=1 " + sql + "").Tables[0].Rows[0][0].ToString());
            DataSet ds = DB.QueryDataSet("select top " + shu + " youxixiazai.name,youxixiazai.dizhi,youxixiazai.url,xy_games.Name as game,cynelios.Name as fu,youxixiazai.id from youxixiazai left JOIN xy_games ON youxixiazai.game = xy_games.id  left JOIN cynelios on youxixiazai.fu=cynelios.id where 1=1 " + sql + " and youxixiazai.id not in (" +
                "select top (" + shu + "*(" + ye + "-1)) id from  youxixiazai where 1=1 " + sql + " order by id desc) order by id desc");
            return ds;
        }

        /// <summary>
        /// 所有推广邦点击数据源（推广窗）
        /// </summary>
        /// <returns></returns>
        public DataSet GetDataSourceTGYM(HttpRequest Request)
        {
            // Builds its Name/Link/URL table from the folder tree /zdy/<game>/<server>/<page>, not
            // from the database. && binds before ||, so the full scan runs when both selections
            // are "-1" or both are absent.
            string selgame = Request.Params["compgame"];
            string selserver = Request.Params["compserver"];
            DataSet ds = new DataSet();
            ds.Tables.Add();
            ds.Tables[0].Columns.Add("Name");
            ds.Tables[0].Columns.Add("Link");
            ds.Tables[0].Columns.Add("URL");
            if(selgame=="-1"&&selserver=="-1" || selgame==null&&selserver==null) 
            {
                string path = HttpContext.Current.Server.MapPath("/zdy");
                if (Directory.Exists(path))
                {
                    string[] games = Directory.GetDirectories(path);
                    for (int i = 0; i < games.Length; i++)
                    {
                        path = HttpContext.Current.Server.MapPath("/zdy");
                        // games1 keeps its leading backslash, e.g. "\12", so Split('\\') yields ""
                        // and "12" and index 1 is the bare name. The same holds for servers1 and
                        // filename1.
                        string games1 = games[i].Substring(games[i].LastIndexOf("\\"));
                        path = path + games1;
                        if (Directory.Exists(path))
                        {
                            string[] servers = Directory.GetDirectories(path);
                            for (int j = 0; j < servers.Length; j++)
                            {
                                string servers1 = servers[j].Substring(servers[j].LastIndexOf("\\"));
                                path = servers[j];
                                string[] filename = Directory.GetDirectories(path);
                                for (int k = 0; k < filename.Length; k++)
                                {
                                    string filename1 = filename[k].Substring(filename[k].LastIndexOf("\\"));
                                    string s = Request.Url.AbsoluteUri;
                                    string[] b=s.Split('/');
                                    s=b[0]+"//"+b[2];
                                    string[] temp_games1 = games1.Split('\\');
                                    string[] temp_servers1 = servers1.Split('\\');
                                    string[] temp_filename1 = filename1.Split('\\');
                                    // The full scan links to /cpx/Spread.html and adds the
                                    // logged-in user id as u. The narrower branches below link to
                                    // /Spread without u.
                                    string links = s + "/cpx/Spread.html?g=" + temp_games1[1] + "&s=" + temp_servers1[1] + "&u="+Account.Account.LoginUser.ID;
                                // The URL column is the physical path of the page folder.
                                string urls = path + filename1;
                                DataRow dr = ds.Tables[0].NewRow();
                                dr[0] = temp_filename1[1];
                                dr[1] = links;
                                dr[2] = urls;
                                // Inserting at index 0 leaves the rows in reverse of the order the
                                // folders were read.
                                ds.Tables[0].Rows.InsertAt(dr, 0);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A chosen game with no server lists every server folder under it. When a server
                // is chosen too, the last branch lists only that server's page folders.
                if (selgame!="-1" && (selserver == "-1" || selserver == null))
                {
                    string path = HttpContext.Current.Server.MapPath("/zdy");
                    path = path + "//" + selgame;
                    if (IsPlainName(selgame) && Directory.Exists(path))
                    {
                        string[] games = Directory.GetDirectories(path);
                        string[] servers = Directory.GetDirectories(path);
                        for (int j = 0; j < servers.Length; j++)
                        {
                            string servers1 = servers[j].Substring(servers[j].LastIndexOf("\\"));
                            path = servers[j];
                            string[] filename = Directory.GetDirectories(path);
                            for (int k = 0; k < filename.Length; k++)
                            {
                                string filename1 = filename[k].Substring(filename[k].LastIndexOf("\\"));

                                string s = Request.Url.AbsoluteUri;
                                string[] b = s.Split('/');
                                s = b[0] + "//" + b[2];
                                string[] temp_servers1 = servers1.Split('\\');
                                string[] temp_filename1 = filename1.Split('\\');
                                string links = s + "/Spread?g=" + selgame + "&s=" + temp_servers1[1];
                                string urls = path + filename1;
                                DataRow dr = ds.Tables[0].NewRow();
                                dr[0] = temp_filename1[1];
                                dr[1] = links;
                                dr[2] = urls;
                                ds.Tables[0].Rows.InsertAt(dr, 0);
                            }
                        }
                    }
                }
                else
                {
                    string path = HttpContext.Current.Server.MapPath("/zdy");
                    path = path + "\\" + selgame + "\\" + selserver;
                    if (IsPlainName(selgame) && Directory.Exists(path))
                    {
                        string[] games = Directory.GetDirectories(path);
                        string[] filename = Directory.GetDirectories(path);
                        for (int k = 0; k < filename.Length; k++)
                        {
                            string filename1 = filename[k].Substring(filename[k].LastIndexOf("\\"));
                                string s = Request.Url.AbsoluteUri;
                                string[] b = s.Split('/');
                                s = b[0] + "//" + b[2];
                                string[] temp_filename1 = filename1.Split('\\');
                                string links = s + "/Spread?g=" + selgame + "&s=" + selserver;
                                string urls = path + filename1;
                                DataRow dr = ds.Tables[0].NewRow();
                                dr[0] = temp_filename1[1];
                                dr[1] = links;
                                dr[2] = urls;
                                ds.Tables[0].Rows.InsertAt(dr, 0);
                            }
                        } 
                    }
                }
            return ds;
        }
        /// <summary>
        /// 获取某个页面的素材文件地址
        /// </summary>
        /// <param name="urls"></param>
        /// <returns></returns>
        public DataSet GetsetTGYM(string urls)
        {
            // Maps a page path ending in cpx.htm to its datas folder, so "/zdy/abc/cpx.htm" lists
            // /zdy/abc/datas. It returns one Link row per entry, built from urls, "/" and the
            // entry's ToString text, with rows in reverse enumeration order.
            DataSet ds = new DataSet();
            ds.Tables.Add();
            ds.Tables[0].Columns.Add("Link");
            urls = urls.Replace("cpx.htm", "datas");
            string path = HttpContext.Current.Server.MapPath(urls);
            DirectoryInfo dir = new DirectoryInfo(path);
            FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();
            if (fileinfo.Length > 0)
            {
                for (int i = 0; i < fileinfo.Length; i++)
                {
                    DataRow dr = ds.Tables[0].NewRow();
                    dr[0] = urls + "/" + fileinfo[i].ToString();
                    ds.Tables[0].Rows.InsertAt(dr, 0);
                }
            }
            return ds;
        }
        /// <summary>
        /// 生成压缩文件
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string getzip(NameValueCollection form)
        {
            // ids names a /zdy folder. The zip is built only when <ids>.zip does not exist yet;
            // before that, every youxitankuang row whose page has dizhi /zdy/<ids>/cpx.htm gets
            // xian set to '1'. When the zip already exists, nothing is changed.
            string zuid = form["ids"];
            if (!IsPlainName(zuid)) return "生成失败.";
            string url = HttpContext.Current.Server.MapPath("/zdy/" + zuid);
            if (System.IO.File.Exists(url + ".zip") == false)
            {
                
                IDataBase DB = EngineFactory.CreateEngine();
                string yiu = "update youxitankuang set xian='1' where chuangid in (select id from youxiurl where dizhi='/zdy/" + Esc(zuid) + "/cpx.htm')";
                int changzu = DB.Update(yiu);
                new BFSystem().ZipFile(url, url + ".zip");
                return "生成成功.";
            }
            return "已经生成.";
        }
        /// <summary>
        /// 改变录屏显示状态
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string gaixian(NameValueCollection form)
        {
            // Reports success only when xiangai returns exactly the text "1"; any other text
            // reports failure.
            IDataBase DB = EngineFactory.CreateEngine();
            string ids = form["ids"];
            string xian = form["xian"];
            string gai = new Append().xiangai(xian, ids);
            if (gai == "1")
            {
                return "改变显示状态成功。";
            }
            else
            {
                return "改变显示状态失败。";
            }
        }

        /// <summary>
        /// 删除录屏
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string del(NameValueCollection form)
        {
            IDataBase DB = EngineFactory.CreateEngine();
            string evid = form["evid"];
            string fm = form["fm"];
            // An empty fm means evid is a youxiurl page id: its physical folder (the url column)
            // is read, the row is deleted and the folder removed. Any exception, including no
            // matching row, falls through to deleting the youxitankuang row with that id instead.
            // If the folder delete throws after the page row is gone, that youxitankuang row is
            // deleted as well. An absent fm (null) is not "" and goes straight to the
            // youxitankuang delete.
            if (fm == "")
            {
                try
                {
                    evid = DB.QueryDataSet("select url from youxiurl where id='" + Esc(evid) + "'").Tables[0].Rows[0][0].ToString();
                    DB.Delete("delete from youxiurl where id='" + Esc(form["evid"].Trim()) + "'");
                    //删除文件
                    Directory.Delete(evid, true);
                }
                catch
                {
                    DB.Delete(" delete from youxitankuang where id='" + Esc(form["evid"].Trim()) + "'");
                }
            }
            else
            {
                DB.Delete(" delete from youxitankuang where id='" + Esc(form["evid"].Trim()) + "'");
            }
            return Lng.Lang("MSG-0154");
        }

        /// <summary>
        /// 删除下载讲座
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string delXiazai(NameValueCollection form)
        {
            // dizhi holds the zip's physical path written by CreateFile. The file is deleted
            // whatever the row delete reports, and the reply depends only on the row delete count.
            // With no matching row, Rows[0] throws before anything is deleted.
            IDataBase DB = EngineFactory.CreateEngine();
            string evid = form["evid"];
            string wangzhi = DB.QueryDataSet("select dizhi from youxixiazai where id='" + Esc(evid) + "'").Tables[0].Rows[0][0].ToString();
            long wzhi = DB.Delete("delete from youxixiazai where id='" + Esc(evid) + "'");
            //删除文件
            System.IO.File.Delete(wangzhi);
            if (wzhi > 0)
            {
                return Lng.Lang("MSG-0154");
            }
            else
            {
                return Lng.Lang("数据删除失败.");
            }
        }

        /// <summary>
        /// 修改游戏大厅录屏(游戏，服务器，生成页面ID)
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string addurl(HttpContext context)
        {
            // Replaces the youxitankuang rows for one game and server: all existing rows for that
            // pair are deleted, then one row is inserted per page id. Always returns "200".
            IDataBase DB = EngineFactory.CreateEngine();
            NameValueCollection form = sdk.Form(context.Request.Form);
            string fu = form["compserver"];
            string game = form["compgame"];
            string idname = form["idname"];
            string[] dm = idname.Split(',');
            string sq = "delete from youxitankuang where game='" + Esc(game) + "' and fu='" + Esc(fu) + "'";
            string dm1 = DB.Delete(sq).ToString();
            // The loop stops one short because idname is expected to end with a comma: "3,7,"
            // splits into "3", "7" and "", and inserts 3 and 7. Without the trailing comma the
            // last id is not inserted.
            for (int i = 0; i < dm.Length - 1; i++)
            {
                string cc = "insert into youxitankuang (fu,game,chuangid)values('" + Esc(fu) + "','" + Esc(game) + "','" + Esc(dm[i]) + "') ; SELECT max(id) FROM youxitankuang";
                string insertStr = DB.Append(cc).ToString();
            }
            return "200";
        }

        /// <summary>
        /// 修改显示状态
        /// </summary>
        /// <param name="zhi"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public string xiangai(string zhi, string id)
        {
            // Sets xian for the youxitankuang row with this id and returns the engine's Update
            // result as text.
            IDataBase DB = EngineFactory.CreateEngine();
            string cc = "update youxitankuang set xian='" + Esc(zhi) + "' where id='" + Esc(id) + "'";
            string upd = DB.Update(cc).ToString();
            return upd;
        }

        /// <summary>
        /// 修改录屏（外部界面）
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string addgai(HttpContext context)
        {
            // Rebuilds a page like CreateFile's non-gai path, but writes nothing to the database
            // and skips the server and duplicate-title checks. It returns "200" once the files are
            // written.
            NameValueCollection form = sdk.Form(context.Request.Form);
            string gameid = form["compgame"];
            if (gameid == "-1") return Lng.Lang("MSG-0168");
            string title = form["txtName"];
            if (string.IsNullOrEmpty(title)) return Lng.Lang("MSG-0170");
            title = title.Trim();
            string title2 = XY.GetChineseSpell(title);
            //生成文件目录名
            string todir = HttpContext.Current.Server.MapPath("/zdy/" + title2 + "/");
            //判断文件夹是否已存在
            if (!Directory.Exists(todir))
            {
                Directory.CreateDirectory(todir); //以不存在，创建
            }
            else
            {
                if (gameid == null)  //存在
                    return "生成的文件有重名，请改变名称或加数字后缀。";
            }

            //复制目录
            CopyT(context, todir);
            Directory.CreateDirectory(todir + "/datas/");
            //复制文件
            string flash = ""; string _html_code = "";
            int index = 0;
            for (int i = 0; i < form.AllKeys.Length; i++)
            {
                if (form.AllKeys[i].StartsWith("File"))
                {
                    string name = form.AllKeys[i];
                    string value = form[name];
                    if (value.Length > 0)
                    {
                        string[] fn = value.Split('/');
                        if (!IsMediaPath(fn)) continue;
                        index++; //位置下标
                        string ext = value.Substring(value.LastIndexOf('.'));
                        string oldUrl = "/" + fn[1] + "/" + fn[2] + "/" + fn[3] + "/";
                        string sUrl = context.Server.MapPath(oldUrl);
                        DirectoryInfo d = new DirectoryInfo(sUrl);
                        string curFile = d.FullName + fn[4];
                        string toFile = todir + @"datas\" + index + ext;
                        if (curFile != toFile)
                        {
                            // Unlike CreateFile, the target is deleted first, so re-posting
                            // replaces the numbered files in an existing datas folder. File.Delete
                            // on a missing file does nothing.
                            System.IO.File.Delete(toFile);
                            System.IO.File.Copy(d.FullName + fn[4], toFile);
                        }
                        flash += "'" + index + ext + "',";
                        _html_code += SriteCode(index + ext, index);
                    }
                }
            }
            if (flash.EndsWith(",")) flash = flash.Substring(0, flash.Length - 1);
            Config2(todir, _html_code);
            Config(context, todir, flash, title);
            IDataBase DB = EngineFactory.CreateEngine();
            //杠拓  //重新修改地址
            string url = "/zdy/" + title2 + "/cpx.htm";
            string fm = form["url"];
            string fu = form["compserver"];
            string game = form["compgame"];
            return "200";
        }

        /// <summary>
        /// 修改VIP权限
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string xiutq(HttpContext context)
        {
            IDataBase DB = EngineFactory.CreateEngine();
            NameValueCollection form = sdk.Form(context.Request.Form);
            string name = form["name"];
            string vip1 = form["vip1"];
            string vip2 = form["vip2"];
            string vip3 = form["vip3"];
            string vip4 = form["vip4"];
            string vip5 = form["vip5"];
            string vip6 = form["vip6"];
            string vip7 = form["vip7"];
            string vip8 = form["vip8"];
            string vip9 = form["vip9"];
            string ids = form["ids"];
            // Empty VIP fields become the text "null", which Num rejects and returns as "null". So
            // an empty, missing or non-numeric field is written as SQL NULL, while "3.5" goes in
            // as 3.5.
            if (vip1 == "")
            {
                vip1 = "null";
            }
            if (vip2 == "")
            {
                vip2 = "null";
            }
            if (vip3 == "")
            {
                vip3 = "null";
            }
            if (vip4 == "")
            {
                vip4 = "null";
            }
            if (vip5 == "")
            {
                vip5 = "null";
            }
            if (vip6 == "")
            {
                vip6 = "null";
            }
            if (vip7 == "")
            {
                vip7 = "null";
            }
            if (vip8 == "")
            {
                vip8 = "null";
            }
            if (vip9 == "")
            {
                vip9 = "null";
            }
            // name and ids are quoted and escaped; the nine vip values go in unquoted, as numbers
            // or NULL. The reply is "200" whatever the update reports.
            string sql = "update youxi_tequan set name='" + Esc(name) + "', vip1=" + Num(vip1) + ", vip2=" + Num(vip2) + ", vip3=" + Num(vip3) + ", vip4=" + Num(vip4) + ", vip5=" + Num(vip5) + ", vip6=" + Num(vip6) + ", vip7=" + Num(vip7) + ", vip8=" + Num(vip8) + ", vip9=" + Num(vip9) + " where id='" + Esc(ids) + "'";
            long change = DB.Update(sql);
            return "200";
        }


        /// <summary>
        /// 今日开启VIP折扣促销（金币买VIP）
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public string vipJinfu(string sql)
        {
            // Runs the caller's statement text as given and always returns "200".
            IDataBase DB = EngineFactory.CreateEngine();
            long bian = DB.Update(sql);
            return "200";
        }

        /// <summary>
        /// 查询VIP折扣
        /// </summary>
        /// <returns></returns>
        public DataSet chaxun()
        {
            IDataBase DB = EngineFactory.CreateEngine();
            // In LIKE, "_" matches any single character, so this returns every key that starts
            // with "sysexp" followed by any one character, not only keys that start with
            // "sysexp_".
            return DB.QueryDataSet("select * from xy_configuration where [Key] like 'sysexp_%'");
        }

        /// <summary>
        /// 加载vip图片信息
        /// </summary>
        /// <returns></returns>
        public DataSet viptu()
        {
            IDataBase DB = EngineFactory.CreateEngine();
            return DB.QueryDataSet("select * from xy_slides where Page='vip'");
        }

        /// <summary>
        /// 加载vip前台权限
        /// </summary>
        /// <returns></returns>
        public DataSet viptq()
        {
            IDataBase DB = EngineFactory.CreateEngine();
            return DB.QueryDataSet("select * from youxi_tequan");
        }

        /// <summary>
        /// vip经验分页
        /// </summary>
        /// <param name="ss">账号</param>
        /// <param name="ye">页数</param>
        /// <param name="ff">总页数</param>
        /// <param name="zongfen">总分</param>
        /// <returns></returns>
        public DataSet vipjj(string ss, string ye, out int ff, out string zongfen)
        {
            IDataBase DB = EngineFactory.CreateEngine();
            // Counts this account's xy_score_log rows whose Info ends with the given suffix. ff is
            // that count divided into 20-row pages, rounded up: 45 rows gives y1 2 and y2 2.25, so
            // 3, while 40 rows gives 2.
            string zongti = "select count(*) from xy_score_log left join xy_users on xy_score_log.UserId=xy_users.ID where xy_users.Account='" + Esc(ss) + "' and Info like '%经验'";
            string zongshu = DB.QueryDataSet(zongti).Tables[0].Rows[0][0].ToString();
            int y1 = Convert.ToInt32(zongshu) / 20;
            double y2 = Convert.ToDouble(zongshu) / 20;
            if (y1 < y2)
            {
                ff = y1 + 1;
            }
            else
            {
                ff = y1;
            }
            // TOP takes the row count less the rows on earlier pages, so 45 rows with ye 2 gives
            // TOP 25. ye must be integer text. With no rows, SUM is NULL and zongfen becomes "".
            string zjf = "select SUM(a.Change) from (select top " + (Convert.ToInt32(zongshu) - ((Convert.ToInt32(ye) - 1) * 20)) + " Change from xy_score_log left join xy_users on xy_score_log.UserId=xy_users.ID where xy_users.Account='" + Esc(ss) + "' and Info like '%经验') a";
            zongfen = DB.QueryDataSet(zjf).Tables[0].Rows[0][0].ToString();
            // Page ye holds 20 rows, skipping this account's first 20*(ye-1) ids in descending
            // order.
            string sql = "select top 20 xy_score_log.ID,xy_users.Account,xy_score_log.Change,xy_score_log.Date,xy_score_log.Info from xy_score_log left join xy_users on xy_score_log.UserId=xy_users.ID where xy_score_log.ID not in " +
                " ( select top (20*(" + ye + "-1)) xy_score_log.ID from xy_score_log left join xy_users on xy_score_log.UserId=xy_users.ID where xy_users.Account='" + Esc(ss) + "' and Info like '%经验'" +
                " order by ID desc) and xy_users.Account='" + Esc(ss) + "' and Info like '%经验' order by ID desc";
            return DB.QueryDataSet(sql);
        }

        /// <summary>
        /// 前台查询vip权限
        /// </summary>
        /// <returns></returns>
        public DataSet viptqxian()
        {
            IDataBase DB = EngineFactory.CreateEngine();
            return DB.QueryDataSet("select * from youxi_tequan where zt='1'");
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string Esc(string value)
        {
            // Doubles single quotes so the value stays inside a quoted SQL string; it's becomes
            // it''s. null stays null, and concatenating null leaves '' in the query text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 素材地址的各级目录和文件名须为普通名称
        /// </summary>
        /// <param name="fn"></param>
        /// <returns></returns>
        private static bool IsMediaPath(string[] fn)
        {
            // fn[0], the text before the first '/', is not checked, and callers do not use it.
            // Parts past index 4 are likewise unchecked and unused.
            if (fn.Length < 5) return false;
            char[] invalid = Path.GetInvalidFileNameChars();
            for (int i = 1; i <= 4; i++)
            {
                string part = fn[i];
                if (part.Length == 0 || part == "." || part == ".." || part.IndexOfAny(invalid) >= 0) return false;
            }
            return true;
        }

        /// <summary>
        /// 目录名须为普通名称
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static bool IsPlainName(string name)
        {
            // null and the empty string both count as plain. ".", ".." and any name with an
            // invalid file-name character such as '/' fail.
            return name == null || (name != "." && name != ".." && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0);
        }

        /// <summary>
        /// 数值原样返回，非数值返回null
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string Num(string value)
        {
            decimal number;
            // NumberStyles.Float allows surrounding spaces, a sign, a decimal point and an
            // exponent, but no thousands separator, and the invariant culture needs "." as the
            // decimal mark. So " 2.5 " returns "2.5", "1e3" returns "1e3" and "1,5" returns
            // "null".
            if (decimal.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                return value.Trim();
            }
            return "null";
        }
    }

}
