/*
 * Builds the page handler for each request: the first configured rule whose LookFor pattern fully
 * matches the URL (case-insensitive, resolved against the application path) turns the URL into its
 * SendTo target through regex replacement. The request is then rewritten and that page compiled.
 * With no match, the page for the original URL and path is compiled.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml.Serialization;


namespace com.ixvavia.modulecontrol
{
    public class RewriterFactoryHandler : System.Web.IHttpHandlerFactory
    {

        public virtual IHttpHandler GetHandler(HttpContext context,
        string requestType, string url, string pathTranslated)
        {

            string tempUrl = url;
            string tempPath = pathTranslated;

            com.ixvavia.modulecontrol.Config.RewriterRuleCollection rules = com.ixvavia.modulecontrol.Config.RewriterConfiguration.GetConfig().Rules;

            for (int i = 0; i < rules.Count; i++)
            {
                string lookFor = "^" +
                RewriterUtils.ResolveUrl(context.Request.ApplicationPath,
                rules[i].LookFor) + "$";
                System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(lookFor, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                if (re.IsMatch(url))
                {
                    // re.Replace applies SendTo as a substitution pattern, so groups captured by
                    // LookFor can be carried into the target.
                    tempUrl = RewriterUtils.ResolveUrl(context.Request.ApplicationPath, re.Replace(url, rules[i].SendTo));
                    string query;
                    // RewriteUrl supplies the query-bearing path and the physical file path used
                    // to compile the target page.
                    RewriterUtils.RewriteUrl(context, tempUrl, out query, out tempPath);

                    return PageParser.GetCompiledPageInstance(query, tempPath, context);
                }
            }
            return PageParser.GetCompiledPageInstance(url, tempPath, context);
        }

        public virtual void ReleaseHandler(IHttpHandler handler)
        {
            //no-op
        }
    }
}
