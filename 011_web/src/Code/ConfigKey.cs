using System.Collections.Generic;
using System.Web;

namespace web.Code
{
    /// <summary>
    /// 服务端口数据
    /// </summary>
    internal static class ConfigKey
    {
        // One set per request (HttpContext.Items), so that concurrent pages neither share nor corrupt it.
        static Dictionary<string, object> kv
        {
            get
            {
                var items = HttpContext.Current.Items;
                if (items["ConfigKey"] == null) items["ConfigKey"] = new Dictionary<string, object>();
                return (Dictionary<string, object>)items["ConfigKey"];
            }
        }

        internal static Dictionary<string, object> Keys { get { return kv; } }

        /// <summary>
        /// 插入服务器端口数据
        /// </summary>
        /// <param name="k"></param>
        /// <param name="v"></param>
        internal static void Insert(string k, object v)
        {
            if (kv.ContainsKey(k))
            {
                kv.Remove(k);
            }
            kv.Add(k, v);
        }

    }
}
