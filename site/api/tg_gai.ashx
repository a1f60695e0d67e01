<%@ WebHandler Language="C#" Class="TgGaiNotify" %>
// tg_gai.ashx, the name 002 Account.cs appends to the promoter site URL.
public class TgGaiNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.tg_gai().CallBack(c); }
}
