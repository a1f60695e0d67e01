<%@ WebHandler Language="C#" Class="Wan32Notify" %>
// wan32 notification (?cb=syn: CallBackSyn).
public class Wan32Notify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { if (c.Request.QueryString["cb"] == "syn") new com.ixvavia.business.CallBack.wan32().CallBackSyn(c); else new com.ixvavia.business.CallBack.wan32().CallBack(c); }
}
