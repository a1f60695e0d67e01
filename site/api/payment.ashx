<%@ WebHandler Language="C#" Class="PaymentHandler" %>
// Game-box top-up.
public class PaymentHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.modulecontrol.Payment().Pay(context); }
}
