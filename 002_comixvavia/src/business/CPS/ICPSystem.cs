namespace com.ixvavia.business.CPS
{
    /// <summary>CPS 推广平台接口</summary>
    internal interface ICPSystem
    {
        void ProReg(System.Web.HttpRequest Request, out CpsApi.AjaxJson ajax);

        void PostOrder(com.ixvavia.model.xy_order order);
    }
}
