<%@ WebHandler Language="C#" Class="UfoNotify" %>
// UFO notification.
public class UfoNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.Awy.UFOCall().CallBack(c); }
}
