<%@ WebHandler Language="C#" Class="LanChongNotify" %>
// lanchong notification.
public class LanChongNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.lanchong().CallBack(c); }
}
