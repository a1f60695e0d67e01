<%@ WebHandler Language="C#" Class="WebActionHandler" %>
// Front-site forms and AJAX (posttype=...).
public class WebActionHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.modulecontrol.WebAction().Action(context); }
}
