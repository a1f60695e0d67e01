<%@ WebHandler Language="C#" Class="WeiXinNotify" %>
// WeChat pay notification, weixin_seller_notify_url.
public class WeiXinNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.WeiXinCallBack().CallBack(c); }
}
