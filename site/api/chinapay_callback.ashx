<%@ WebHandler Language="C#" Class="ChinaPayNotify" %>
// ChinaPay notification, chinapay_BgRetUrl (?cb=syn) / chinapay_PageRetUrl.
public class ChinaPayNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { if (c.Request.QueryString["cb"] == "syn") new com.ixvavia.business.CallBack.Awy.chinapays().CallBackSyn(c); else new com.ixvavia.business.CallBack.Awy.chinapays().CallBack(c); }
}
