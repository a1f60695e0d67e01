<%@ WebHandler Language="C#" Class="SendValidationCodeHandler" %>
// Texts a code for the phonevalidation* posttypes (phone=..., type=phonevalidation|phonevalidation_ag|phonevalidation_ag2).
public class SendValidationCodeHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext context) { context.Response.Write(new com.ixvavia.business.Control.SMS().SendValidationCode(context.Request["phone"], context.Request["type"])); }
}
