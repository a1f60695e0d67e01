<%@ WebHandler Language="C#" Class="Game06Notify" %>
// game06 notification.
public class Game06Notify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.game06().CallBack(c); }
}
