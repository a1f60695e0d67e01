<%@ WebHandler Language="C#" Class="Ku1818Notify" %>
// ku1818 notification (?t=T for the page return); the key is the setting ku1818_key (the code names none).
public class Ku1818Notify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.ku1818().CallBack(c.Request.QueryString["t"], c, com.ixvavia.app.Setting("ku1818_key")); }
}
