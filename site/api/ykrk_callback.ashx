<%@ WebHandler Language="C#" Class="YkrkNotify" %>
// 1k2k notification.
public class YkrkNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.ykrk().CallBack(c); }
}
