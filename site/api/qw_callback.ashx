<%@ WebHandler Language="C#" Class="QwNotify" %>
// SwiftPass / WeChat notification (?gtw=wft|wx).
public class QwNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.lannorix.QWCallBack().CallBack(c, c.Request.QueryString["gtw"]); }
}
