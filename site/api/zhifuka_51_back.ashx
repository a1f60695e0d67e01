<%@ WebHandler Language="C#" Class="Zhifuka51Notify" %>
// 51zhifuka WeChat notification, pay_51wx_noticeurl (?cb=syn) / pay_51wx_backurl.
public class Zhifuka51Notify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.zhifuka_51_back().CallBack(c, c.Request.QueryString["cb"] == "syn"); }
}
