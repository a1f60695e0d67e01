using System.Web;
using com.ixvavia.business.AgentPoint;
using com.ixvavia.business.dss;
using com.ixvavia.business.handler;
using com.ixvavia.business.NiuNiu;
using com.ixvavia.business.Payments;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Dialog;
using com.ixvavia.business.View.Notice;
using com.ixvavia.business.View.URL;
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
