/*
 * Reads one parameter value out of a query string by splitting it on a separator and URL-decoding
 * the matching piece as GB2312; the shorter overloads default the separator to '&' and the source
 * to the current request's URL query.
 */
using System;
using System.Web;

namespace com.yeepay.Utils
{
    /// <summary>
    /// 截取查询字符串中指定参数值的方法
    /// </summary>
    public abstract class FormatQueryString
    {
        /// <summary>
        /// 截取查询字符串中指定参数值的方法（重载方法）
        /// </summary>
        /// <param name="strParaName">要获取值的参数名称</param>
        /// <param name="strUrl">URL地址（查询字符串）</param>
        /// <param name="strSplitChar">为查询字符串参数分割的符号</param>
        /// <returns>返要截取查询字符串值</returns>
        public static string GetQueryString(string strParaName, string strUrl, char strSplitChar)
        {
            // Returned as an empty string when no piece contains the name.
            string strResult = "";
            string[] sArray = strUrl.Split(strSplitChar);

            for (int i = 0; i < sArray.Length; i++)
            {
                // Matching is by substring, so the first piece containing the name anywhere wins:
                // asking for "id" in "orderid=5&id=7" returns "5".
                if (sArray[i].IndexOf(strParaName) >= 0)
                {
                    strResult = HttpUtility.UrlDecode(sArray[i].Split('=')[1], System.Text.Encoding.GetEncoding("gb2312"));
                    break;
                }
            }

            return strResult;
        }

        /// <summary>
        /// 截取查询字符串中指定参数值的方法
        /// </summary>
        /// <param name="strParaName">要获取值的参数名称</param>
        /// <param name="strUrl">URL地址（查询字符串）</param>
        /// <returns>返要截取查询字符串值</returns>
        public static string GetQueryString(string strParaName, string strUrl)
        {
            return GetQueryString(strParaName, strUrl, '&');
        }

        /// <summary>
        /// 截取查询字符串中指定参数值的方法
        /// </summary>
        /// <param name="strParaName">要获取值的参数名称</param>
        /// <returns>返要截取查询字符串值</returns>
        public static string GetQueryString(string strParaName)
        {
            // Url.Query keeps its leading "?", which stays on the first piece but does not stop a
            // substring match.
            return GetQueryString(strParaName, HttpContext.Current.Request.Url.Query, '&');
        }
    }
}
