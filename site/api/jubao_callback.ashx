<%@ WebHandler Language="C#" Class="JuBaoNotify" %>
// JubaoPay notification, pay_jubao_callBackURL (?cb=syn) / pay_jubao_returnURL.
public class JuBaoNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.JuBao.CallBack().ReturnBack(c, c.Request.QueryString["cb"]); }
}
