/*
 * Turns a set of payment result values into a self-submitting HTML form that posts them to the
 * pay-results page, then ends the response. Each key and value is HTML-encoded into a hidden
 * input, and an inline script submits the form as soon as the browser loads it.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Linq;
using System.Text;
using com.ixvavia.business;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.Control;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;
using com.ixvavia.engine;

namespace com.ixvavia.business.CallBack
{
    class CallBackHelp
    {
        internal static void ShowResults(HttpResponse Response, Dictionary<string, string> param)
        {
            StringBuilder str = new System.Text.StringBuilder();
            str.AppendLine("<form id='results' name='results' action='/pay-results.html' method='post'>");
            foreach (var item in param)
            {
                str.AppendLine("<input type='hidden' name='" + HttpUtility.HtmlEncode(item.Key) + "' value='" + HttpUtility.HtmlEncode(item.Value) + "'/>");
            }
            str.AppendLine(" </form>");
            str.Append("<script>document.forms['results'].submit();</script>");
            Response.Write(str);
            // Response.End stops the request, so a caller does not continue past its ShowResults
            // call.
            Response.End();
        }
    }
}
