<%@ WebHandler Language="C#" Class="TgActionHandler" %>
// Promoter site forms (posttype=...).
public class TgActionHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.modulecontrol.tg_Action().Action(context); }
}
