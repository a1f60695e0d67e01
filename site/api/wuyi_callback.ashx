<%@ WebHandler Language="C#" Class="WuYiNotify" %>
// WuYi (51 pay) notification, WuYi_RetUrl / WuYi_backUrl.
public class WuYiNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.wuyi_callback().CallBack(c); }
}
