<%@ WebHandler Language="C#" Class="YeeCardNotify" %>
// Yeepay card notification, yeepay_card_callback_url.
public class YeeCardNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.YeeCardServer().CallBack(c.Response, c.Request); }
}
