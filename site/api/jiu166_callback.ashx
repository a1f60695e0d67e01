<%@ WebHandler Language="C#" Class="Jiu166Notify" %>
// jiu166 notification.
public class Jiu166Notify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.Jiu166_callback().CallBack(c); }
}
