<%@ WebHandler Language="C#" Class="StationJumpHandler" %>
// Platform-currency top-up: the /pay-station.html form posts here.
public class StationJumpHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.modulecontrol.Payments.StationJump().Jump(context); }
}
