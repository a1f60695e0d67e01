<%@ WebHandler Language="C#" Class="IxvaviaNotify" %>
// Partner platform (ixvavia) notification.
public class IxvaviaNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.IxvaviaBack().CallBack(c); }
}
