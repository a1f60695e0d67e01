<%@ WebHandler Language="C#" Class="SendCodeHandler" %>
// Texts a code for binding the phone (phone=...) to the signed-in member (sms_phonelog).
public class SendCodeHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.business.View.Account.User().SendCode(context); }
}
