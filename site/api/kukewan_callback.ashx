<%@ WebHandler Language="C#" Class="KuKeWanNotify" %>
// KuKeWan notification (?cb=syn for the server notice).
public class KuKeWanNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.KuKeWan().CallBack(c.Request, c.Response, c.Request.QueryString["cb"]); }
}
