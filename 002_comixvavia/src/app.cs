using System;
using com.ixvavia.database;

namespace com.ixvavia
{
    /// <summary>
    /// 系统设置 (the site's settings: the Key/Value rows of xy_configuration). Templates get an
    /// instance as $app.
    /// </summary>
    public class app
    {
        /// <summary>读取设置; "" when the key is not set.</summary>
        public static string Setting(string key)
        {
            return new Config().GetConfig(key);
        }

        /// <summary>写入设置 (adds the row when the key is new); the cached value is dropped.</summary>
        public static void Setting(string key, string value)
        {
            new Config().SetConfig(key, value);
            XY.Cache.Delete(key);
            XY.Cache.Delete(XY.MD5("select top 1 [Value] from xy_configuration where [Key]='" + key.Trim().Replace("'", "''") + "'"));
        }
    }
}
