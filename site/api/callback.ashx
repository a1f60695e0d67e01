<%@ WebHandler Language="C#" Class="CallBackSystemHandler" %>
// Payment notifications dispatched by gateway (CallBackSystem): ?gw=<PayGateway name, else a CallBack2 name such as wan945>&cb=<asyn|syn|all>.
public class CallBackSystemHandler : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(System.Web.HttpContext c)
    {
        var cbt = (com.ixvavia.business.CallBackSystem.CallBackType)System.Enum.Parse(typeof(com.ixvavia.business.CallBackSystem.CallBackType), c.Request.QueryString["cb"] ?? "asyn", true);
        com.ixvavia.common.Enums.PayGateway gw;
        if (System.Enum.TryParse(c.Request.QueryString["gw"], out gw)) new com.ixvavia.business.CallBackSystem().CallBack(c.Request, c.Response, gw, cbt);
        else new com.ixvavia.business.CallBackSystem().CallBack2(c.Request, c.Response, c.Request.QueryString["gw"], cbt);
    }
}
