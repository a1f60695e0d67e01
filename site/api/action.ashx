<%@ WebHandler Language="C#" Class="ActionHandler" %>
// Back office commands (cmd=...).
public class ActionHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.modulecontrol.Action().EngAction(context); }
}
