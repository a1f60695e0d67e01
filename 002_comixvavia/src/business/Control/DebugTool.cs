/*
 * Dispatches a form-posted debug request to one XY helper, chosen by the "type" field, and applies
 * that helper to the "md5_str" field, returning its text.
 */
using System;
using System.Collections.Specialized;
namespace com.ixvavia.business.Control
{
    /// <summary>
    /// debugtool的实现
    /// </summary>
    public class DebugTool
    {
        /// <summary>
        /// 调试debug工具
        /// </summary>
        /// <param name="form">al.:key/value</param>
        /// <returns></returns>
        public string DebugMeans(NameValueCollection form)
        {
            // Any exception from a helper, including the geturl fetch, is caught here, and its
            // message is returned as the result instead of propagating.
            try
            {
                switch (form["type"])
                {
                    case "md5":
                        return XY.MD5(form["md5_str"]);
                    case "unicode":
                        return XY.StringToUnicode(form["md5_str"]);
                    case "unicodeback":
                        return XY.UnicodeToString(form["md5_str"]);
                    case "urlencode":
                        return XY.UrlEncode(form["md5_str"]);
                    case "urldecode":
                        return XY.UrlDecode(form["md5_str"]);
                    case "geturl":
                        return XY.GetUrlByStream(form["md5_str"], "utf-8");
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            // Reached when "type" is missing or matches no case, because the switch has no
            // default.
            return "";
            
        }
    }
}
