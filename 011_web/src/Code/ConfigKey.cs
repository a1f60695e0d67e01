using System.Collections.Generic;

namespace web.Code
{
    /// <summary>
    /// 服务端口数据
    /// </summary>
    internal static class ConfigKey
    {
        /// <summary>
        /// Static, so entries outlive each request and are shared by every request.
        /// </summary>
        static Dictionary<string, object> kv = new Dictionary<string, object>();

        internal static Dictionary<string, object> Keys { get { return kv; } }

        /// <summary>
        /// 插入服务器端口数据
        /// </summary>
        /// <param name="k"></param>
        /// <param name="v"></param>
        internal static void Insert(string k, object v)
        {
            // Remove before Add turns Insert into an overwrite, because Dictionary.Add throws on a
            // key that already exists.
            if (kv.ContainsKey(k))
            {
                kv.Remove(k);
            }
            kv.Add(k, v);
        }

    }
}
