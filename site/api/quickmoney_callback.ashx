<%@ WebHandler Language="C#" Class="QuickMoneyNotify" %>
// 99bill notification, qm_call_url1 / qm_call_url2.
public class QuickMoneyNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.QuickMoney().InitCall(c.Request, c.Response); }
}
