<%@ WebHandler Language="C#" Class="PayPalNotify" %>
// PayPal notification, paypal_notify_url (?cb=syn) / paypal_return.
public class PayPalNotify : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c) { new com.ixvavia.business.CallBack.Awy.PayPal().CallBack(c, c.Request.QueryString["cb"] == "syn"); }
}
