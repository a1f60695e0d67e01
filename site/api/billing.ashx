<%@ WebHandler Language="C#" Class="BillingStandIn" %>
// Stand-in for the payment providers' verification services that the callbacks ask at a configured URL
// (PayPal IPN "cmd=_notify-validate" and PDT "cmd=_notify-synch" at the setting paypal_webscr_url). The
// providers cannot be reached here, so this billing stand-in confirms no payment: IPN "INVALID", PDT "FAIL".
public class BillingStandIn : System.Web.IHttpHandler
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c)
    {
        c.Response.ContentType = "text/plain";
        c.Response.Write(c.Request.Form["cmd"] == "_notify-synch" ? "FAIL" : "INVALID");
    }
}
