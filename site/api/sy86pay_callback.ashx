<%@ WebHandler Language="C#" Class="Sy86Notify" %>
// sy86 (dianxin) notification.
public class Sy86Notify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.Awy.Sy86pay().CallBack(c); }
}
