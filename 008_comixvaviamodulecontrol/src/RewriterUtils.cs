/*
 * Helpers for rewriting request URLs. RewriteUrl carries the incoming query string over to a
 * target URL, splits that URL into path and query, maps the path to a file, and rewrites the
 * request to it. ResolveUrl expands a URL that starts with '~' against an application path.
 */
using System;
using System.Web;

namespace com.ixvavia.modulecontrol
{
    internal class RewriterUtils
    {
        #region Public Methods
        internal static void RewriteUrl(HttpContext context, string sendToUrl)
        {
            string filePath, sendToUrlLessQString;

            // The two-argument form discards the path without query and the mapped file path. Only
            // callers of the four-argument overload receive them.
            RewriteUrl(context, sendToUrl, out sendToUrlLessQString, out filePath);
        }

        internal static void RewriteUrl(HttpContext context, string sendToUrl, out string sendToUrlLessQString, out string filePath)
        {
            // Incoming query parameters are appended to the target URL. Example: target
            // "/a.aspx?x=1" with request query "y=2" becomes "/a.aspx?x=1&y=2", and target
            // "/a.aspx" becomes "/a.aspx?y=2".
            if (context.Request.QueryString.Count > 0)
            {
                if (sendToUrl.IndexOf('?') != -1)
                    sendToUrl = sendToUrl + "&" + context.Request.QueryString.ToString();
                else
                    sendToUrl = sendToUrl + "?" + context.Request.QueryString.ToString();
            }

            string queryString = string.Empty;
            sendToUrlLessQString = sendToUrl;

            // The test is "> 0", so a URL whose first character is '?' is not split and the whole
            // string is used as the path.
            if (sendToUrl.IndexOf('?') > 0)
            {
                sendToUrlLessQString = sendToUrl.Substring(0, sendToUrl.IndexOf('?'));
                queryString = sendToUrl.Substring(sendToUrl.IndexOf('?') + 1);
            }

            filePath = string.Empty;

            filePath = context.Server.MapPath(sendToUrlLessQString);
            // RewritePath switches the request to the new path and query on the server with an
            // empty path-info, so the browser sees no redirect.
            context.RewritePath(sendToUrlLessQString, string.Empty, queryString);
        }

        /// <summary>
        /// Examples with appPath "/app": "~/x.aspx" and "~\x.aspx" give "/app/x.aspx", and
        /// "~x.aspx" also gives "/app/x.aspx". With appPath "/" all three give "/x.aspx". An empty
        /// URL, or one not starting with '~', comes back unchanged.
        /// </summary>
        internal static string ResolveUrl(string appPath, string url)
        {
            // 应用程序中的绝对网址 应用程序中相对网址	
            if (url.Length == 0 || url[0] != '~' )
                return url;

            // Because of the check above, only "~" reaches this line, and it maps to the
            // application path itself.
            if (url.Length == 1)
                return appPath;  // Handles any single-character URL
            if (url[1] == '/' || url[1] == '\\')
            {
                // 应用程序中的绝对网址）  
                if (appPath.Length > 1)
                    return appPath + "/" + url.Substring(2);
                else
                    return "/" + url.Substring(2);
            }
            else
            {
                // 应用相对网址
                if (appPath.Length > 1)
                    return appPath + "/" + url.Substring(1);
                else
                    return appPath + url.Substring(1);
            }
        }
        #endregion
    }
}
