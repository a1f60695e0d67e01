<%@ WebHandler Language="C#" Class="TenpayNotify" %>
// Tenpay notification (?cb=syn: CallBackSyn, else CallBack).
public class TenpayNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { if (c.Request.QueryString["cb"] == "syn") new com.ixvavia.business.CallBack.tenpayLib.TenCallBack().CallBackSyn(c); else new com.ixvavia.business.CallBack.tenpayLib.TenCallBack().CallBack(c); }
}
