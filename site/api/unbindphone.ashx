<%@ WebHandler Language="C#" Class="UnBindPhoneHandler" %>
// Unbinds the signed-in member's phone with the texted code (coder=...).
public class UnBindPhoneHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.business.View.Account.User().UNBindPhone(context); }
}
