<%@ WebHandler Language="C#" Class="KouDaiNotify" %>
// KouDai notification (?cb=syn for the server notice).
public class KouDaiNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.KouDai.KouDaiPay().CallBack(c.Request, c.Response, c.Request.QueryString["cb"]); }
}
