<%@ WebHandler Language="C#" Class="SzfWeiXinNotify" %>
// Shenzhoufu WeChat notification, szf_wx_returnUrl.
public class SzfWeiXinNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.ShenzhouFuWeiXin().SynCallBack(c); }
}
