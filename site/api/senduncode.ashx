<%@ WebHandler Language="C#" Class="SendUnCodeHandler" %>
// Texts a code for unbinding to the signed-in member's bound phone (sms_unphonelog).
public class SendUnCodeHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { new com.ixvavia.business.View.Account.User().SendUnCode(context); }
}
