<%@ WebHandler Language="C#" Class="AjaxPayHandler" %>
// Game-box top-up price preview.
public class AjaxPayHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.modulecontrol.AjaxPay().EnginePay(context); }
}
