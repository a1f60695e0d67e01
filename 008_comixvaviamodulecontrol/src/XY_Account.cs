/*
 * Renders the ../change/default.svt template through the given TemplateRender on every call.
 */
using System.Web;
using com.ixvavia.business.View.Account;
using com.ixvavia.model;
namespace com.ixvavia.modulecontrol
{
    class XY_Account
    {
        internal void Engine(HttpContext context, TemplateRender template)
        {
            template.Show("../change/default.svt");
        }
    }
}
