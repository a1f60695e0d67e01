<%@ WebHandler Language="C#" Class="GameBearNotify" %>
// GameBear notification (?cb=syn for the server notice).
public class GameBearNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.GameBearCallBack().CaccBack(c, c.Request.QueryString["cb"]); }
}
