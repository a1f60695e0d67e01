/*
 * Pushes registration, payment and password changes to a partner site as signed form posts, each
 * to its own fixed endpoint. Every public method first checks IsUse, so nothing is sent unless the
 * config file exists. A reply other than "1" is written to the xy_log_torretix table through
 * Error. OutPutJson and DataJson describe rows of that log, with the same addtime, msg and url
 * columns the insert uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;

namespace com.ixvavia.business.Control
{
    //合作站点同步(注册、充值、修改密码)
    public class torretix_dd_calvanor_com
    {
        private static string Key1 = "YOUR_KEY1";
        private static string Key2 = "YOUR_KEY2";

        //存在配置文件时才启用
        private static bool IsUse
        {
            get
            {
                // The path is resolved through HttpContext.Current on every call, so these methods
                // need an active web request. Creating or deleting the file turns syncing on or
                // off without a restart.
                var path = HttpContext.Current.Request.MapPath("/config/torretix_dd_calvanor_com.config");
                if (File.Exists(path))
                {
                    return true;
                }
                return false;
            }
        }

        //记录同步错误
        private static void Error(string msg, string url)
        {
            try
            {
                // Single quotes are removed and the text is cut to 200 characters before the
                // insert. Any failure while logging is swallowed, so a sync error never throws to
                // the caller.
                msg = sdk.Form(msg).Replace("'", "");
                if (msg.Length > 200)
                {
                    msg = msg.Substring(0, 200);
                }
                IDataBase db = EngineFactory.CreateEngine();
                var sql = string.Format("insert into xy_log_torretix(addtime,msg,url) values ('{0}','{1}','{2}')", DateTime.Now, sdk.Form(msg), url.Replace("'", "''"));
                db.Append(sql);
            }
            catch
            {
            }
        }

        //同步注册
        public static void Reg(string uid, string ns, string tid, string tns, string sfz, string ps, string pps, string tel)
        {
            if (IsUse)
            {
                var url = "http://dd.calvanor.com/api/reg.php";
                if (string.IsNullOrEmpty(sfz))
                {
                    // Empty optional fields are sent as placeholders: sfz and tel as "nx", and tid
                    // as "0".
                    sfz = "nx";
                }
                if (string.IsNullOrEmpty(tid))
                {
                    tid = "0";
                }
                if (string.IsNullOrEmpty(tel))
                {
                    tel = "nx";
                }
                var ak = "";
                // Here uid is a string, so uid + 20992 concatenates: uid "15" starts the signed
                // text with "1520992".
                var sign = XY.MD5(uid + 20992 + Key1 + Key2 + uid);
                var post = string.Format("uid={0}&ns={1}&tid={2}&tns={3}&sfz={4}&ps={5}&pps={6}&tel={7}&ak={8}&sign={9}", HttpUtility.UrlEncode(uid), HttpUtility.UrlEncode(ns), HttpUtility.UrlEncode(tid), HttpUtility.UrlEncode(tns), HttpUtility.UrlEncode(sfz), HttpUtility.UrlEncode(ps), HttpUtility.UrlEncode(pps), HttpUtility.UrlEncode(tel), ak, sign);
                var res = XY.GetUrlByWebClient(url, post, "UTF-8");
                if (res != "1")
                {
                    Error(string.Format("注册错误:{0}", res), string.Format("{0}?uid={1}&ns={2}", url, uid, ns));
                }
            }
        }

        //同步充值
        public static void Pay(int uid, string ns, decimal snm)
        {
            if (IsUse)
            {
                var url = "http://dd.calvanor.com/api/zz.php";
                var time = DateTime.Now.ToString();
                var ak = "";
                // Here uid is an int, so the addition is arithmetic: uid 15 gives "21007". This
                // differs from the string concatenation in Reg and ModPwd.
                var sign = XY.MD5((uid + 20992).ToString() + Key1 + Key2 + uid);
                // tm and snm are formatted with the server's current culture, and tm is not
                // URL-encoded.
                var post = string.Format("uid={0}&ns={1}&tm={2}&snm={3}&ak={4}&sign={5}", uid, HttpUtility.UrlEncode(ns), time, snm, ak, sign);
                var res = XY.GetUrlByWebClient(url, post, "UTF-8");
                if (res != "1")
                {
                    // For payments, the whole post body is stored in the log's url column.
                    Error(string.Format("充值错误:{0}", res), post);
                }
            }
        }

        //同步修改密码
        public static void ModPwd(string uid, string ns, string Op1, string Op2)
        {
            if (IsUse)
            {
                var url = "http://dd.calvanor.com/api/eidp.php";
                var ak = "";
                var sign = XY.MD5(uid + 20992 + Key1 + Key2 + uid);
                var post = string.Format("uid={0}&ns={1}&Op1={2}&Op2={3}&ak={4}&sign={5}", HttpUtility.UrlEncode(uid), HttpUtility.UrlEncode(ns), HttpUtility.UrlEncode(Op1), HttpUtility.UrlEncode(Op2), ak, sign);
                var res = XY.GetUrlByWebClient(url, post, "UTF-8");
                if (res != "1")
                {
                    Error(string.Format("修改密码错误:{0}", res), string.Format("{0}?uid={1}&ns={2}", url, uid, ns));
                }
            }
        }

        public class OutPutJson
        {
            public IList<DataJson> data;
            public int Code = 0;
        }

        public class DataJson : IModelContext
        {
            public int ID { get; set; }
            public DateTime addtime { get; set; }
            public string msg { get; set; }
            public string url { get; set; }
        }
    }
}
