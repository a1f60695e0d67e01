<%@ WebHandler Language="C#" Class="YinLianNotify" %>
// ChinaPay (YinLianPay) notification (?cb=syn for the server notice).
public class YinLianNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.YinLianPay().CallBack(c.Request.QueryString["cb"], c); }
}
