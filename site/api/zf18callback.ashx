<%@ WebHandler Language="C#" Class="Zf18Notify" %>
// 18zf notification, pay_zf10_returnURL (noticeUrl, ?cb=syn) / pay_zf10_callBackURL.
public class Zf18Notify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.zf18.zf18callback().CallBack(c, c.Request.QueryString["cb"]); }
}
