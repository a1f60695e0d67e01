<%@ WebHandler Language="C#" Class="BindPhoneHandler" %>
// Binds the phone the code was texted to (coder=...) to the signed-in member (sms_bindPhone).
public class BindPhoneHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.business.View.Account.User().BindPhone(context); }
}
