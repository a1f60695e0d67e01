/*
 * Loads the URL rewrite rules from /config/Rewriter.config. Each RewriterRule pairs a LookFor
 * pattern with a SendTo target. The whole RewriterConfiguration is cached in the ASP.NET cache
 * under "RewriterConfig", so after the first load every request reuses the same deserialized
 * object.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Web;

namespace com.ixvavia.modulecontrol.Config
{
    /// <summary>
    /// An individual rewriter rule
    /// </summary>
    [Serializable]
    public class RewriterRule
    {
        string lookFor;
        /// <summary>
        /// 地址正则表达式
        /// </summary>
        public string LookFor
        {
            get { return lookFor; }
            set { lookFor = value; }
        }
        string sendTo;
        /// <summary>
        /// 映射物理地址
        /// </summary>
        public string SendTo
        {
            get { return sendTo; }
            set { sendTo = value; }
        }
        public RewriterRule()
        {

        }

    }

    /// <summary>
    /// Represents a collecion of individual rewrite rules
    /// </summary>
    [Serializable]
    [XmlRoot("RewriterConfig")]
    public class RewriterConfiguration
    {
        RewriterRuleCollection rules;
        /// <summary>
        /// 取得规则配置
        /// </summary>
        public static RewriterConfiguration GetConfig()
        {
            // The file is read only when the cache entry is absent. Cache.Insert is given no file
            // dependency, so edits to Rewriter.config take effect only after the entry leaves the
            // cache.
            if (HttpContext.Current.Cache["RewriterConfig"] == null)
            {
                // The path starts with "/", so MapPath resolves it from the site root, not from
                // the folder of the current request.
                string configPath = HttpContext.Current.Server.MapPath("/config/Rewriter.config");

                XmlSerializer ser = new XmlSerializer(typeof(RewriterConfiguration));

                Stream strm = new FileStream(configPath, FileMode.Open, FileAccess.Read);
                RewriterConfiguration config = (RewriterConfiguration)ser.Deserialize(strm);
                strm.Close();
                HttpContext.Current.Cache.Insert("RewriterConfig", config);
            }
            // The value is read back from the cache instead of returning config directly, so one
            // line serves both the freshly loaded case and the cached case.
            return (RewriterConfiguration)HttpContext.Current.Cache["RewriterConfig"];
        }
        /// <summary>
        /// Gets the rules defined in the Rewriter.config file
        /// </summary>
        public RewriterRuleCollection Rules
        {
            get
            {
                return rules;
            }
            set { rules = value; }
        }
    }
}
