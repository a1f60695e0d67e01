<%@ WebHandler Language="C#" Class="Wan95Notify" %>
// wan95 notification (?cb=syn: CallBackSyn).
public class Wan95Notify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { if (c.Request.QueryString["cb"] == "syn") new com.ixvavia.business.CallBack.wan95().CallBackSyn(c); else new com.ixvavia.business.CallBack.wan95().CallBack(c); }
}
