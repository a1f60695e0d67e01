<%@ WebHandler Language="C#" Class="YxwgNotify" %>
// yxwg notification.
public class YxwgNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.yxwg().CallBack(c); }
}
