<%@ WebHandler Language="C#" Class="WebActionYZHandler" %>
// Alternative login (posttype=user_login).
public class WebActionYZHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.modulecontrol.WebActionYZ().Action(context); }
}
