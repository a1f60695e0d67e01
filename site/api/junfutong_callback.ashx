<%@ WebHandler Language="C#" Class="JunFuTongNotify" %>
// Junfutong notification, junfutong_p5_adviceurl / junfutong_p4_returnurl.
public class JunFuTongNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.junfutong_callback().CallBack(c); }
}
