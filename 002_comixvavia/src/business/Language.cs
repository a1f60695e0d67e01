/*
 * Looks up localized text by key and fills its placeholders with positional arguments. Language
 * first checks the shared "app_languages" cache entry. On a miss it parses the key=value file for
 * the site language into a dictionary and caches that for twelve hours. Lng is a static wrapper
 * that creates a fresh Language on every call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Configuration;
using System.Web;
using System.IO;

using com.ixvavia.database;
using com.ixvavia.business;
using com.ixvavia.model;
namespace com.ixvavia.business
{
    class Language
    {
        /// <summary>
        /// 语言包
        /// </summary>
        Dictionary<string, string> languages = null;
        /// <summary>
        /// A key that is not found yields "" rather than an exception; string.Format throws a
        /// FormatException if the text holds a placeholder index beyond the supplied arguments.
        /// </summary>
        internal string Lang(string key,params string[] paras) {
            object o = XY.Cache.Get("app_languages");
            if (o != null) {
                Dictionary<string, string> dics = o as Dictionary<string, string>;
                if (dics != null && dics.ContainsKey(key)) {
                    return string.Format(dics[key],paras); ;
                }
            }
            string langs = app.Setting("sitelang");
            if (string.IsNullOrEmpty(langs))
            {
                langs = "zh_cn";
            }
            // Needs a live request, because HttpContext.Current is null outside one. An empty
            // sitelang falls back to /config/language/zh_cn.language.
            string path = System.Web.HttpContext.Current.Server.MapPath("/config/language/" + langs + ".language");
            
            string[] files =  File.ReadAllLines(path, Encoding.GetEncoding("UTF-8"));
            if (languages == null) {
                languages = new Dictionary<string, string>();
            }
            if (languages.ContainsKey(key))
            {
                return languages[key];
            }
            foreach (string item in files)
            {
                if (string.IsNullOrEmpty(item))
                {
                    continue;
                }
                // RemoveEmptyEntries drops empty pieces: "title=Hello" gives key title and value
                // Hello, "a=b=c" keeps only b, and "=x" is skipped as a single piece. For
                // duplicate keys the first line wins.
                string[] linedata= item.Split(new char[]{'='},StringSplitOptions.RemoveEmptyEntries);
                if (linedata.Length < 2)
                {
                    continue;
                }
                string _key = linedata[0];
                if (!languages.ContainsKey(_key))
                { 
                    languages.Add(
                        _key,
                        linedata[1]
                        );
                }
            }
            XY.Cache.Add("app_languages", languages,new TimeSpan(12,0,0));
            if (languages.ContainsKey(key))
            {
                return string.Format(languages[key], paras);
            }
            return "";
        }
    }
}
public class Lng
{
    public static string Lang(string key)
    {
        // Passes one empty argument, so a {0} placeholder renders as nothing.
        return Lang(key, new string[] { "" });
    }
    public static string Lang(string key, params string[] paras)
    {
        com.ixvavia.business.Language l = new com.ixvavia.business.Language();
        return l.Lang(key, paras);
    }
}
