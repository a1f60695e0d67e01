<%@ WebHandler Language="C#" Class="Wu911Notify" %>
// wu911 notification (?cb=syn: CallBackSyn).
public class Wu911Notify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { if (c.Request.QueryString["cb"] == "syn") new com.ixvavia.business.CallBack.wu911().CallBackSyn(c); else new com.ixvavia.business.CallBack.wu911().CallBack(c); }
}
