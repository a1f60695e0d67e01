<%@ WebHandler Language="C#" Class="PayJumpHandler" %>
// Game top-up: the /pay-order.html form posts here.
public class PayJumpHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.modulecontrol.Payments.PayJump().Jump(context); }
}
