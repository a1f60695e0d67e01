<%@ WebHandler Language="C#" Class="V1Notify" %>
// g.v1 notification.
public class V1Notify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.v1().CallBackSyn(c); }
}
