/*
 * Routes a payment gateway's callback to the handler class for that gateway. CallBack switches on
 * the PayGateway enum and, for gateways with separate return and notify handlers, also on
 * CallBackType. CallBack2 routes by a gateway name string instead. A new handler is created on
 * each call and writes its own response, so this class keeps no state and writes nothing itself. A
 * gateway or type with no matching case does nothing here, which leaves the response untouched.
 */
namespace com.ixvavia.business
{
    /// <summary>
    /// 各支付平台回调分发
    /// </summary>
    public class CallBackSystem
    {
        /// <summary>
        /// asyn and syn choose between a gateway's two handlers. all is matched only for Alipay,
        /// where it takes the syn path; in every other nested switch it matches no case.
        /// </summary>
        public enum CallBackType
        {
            asyn,
            syn,
            all
        }
        public void CallBack(System.Web.HttpRequest Request, System.Web.HttpResponse Response, com.ixvavia.common.Enums.PayGateway payGateway,CallBackType cbt)
        {
            switch (payGateway)
            {
                // Dpglang, G265, YeYou35, Yeepay, XiuXian and YeeEpos each have a single handler,
                // which runs whatever callback type is passed.
                case com.ixvavia.common.Enums.PayGateway.Dpglang:
                    new com.ixvavia.business.CallBack.zu76().CallBack(Request, Response);
                    break;
                case com.ixvavia.common.Enums.PayGateway.BUPT:
                    switch (cbt)
                    {
                        case CallBackType.syn:
                            new com.ixvavia.business.CallBack.BooCallBack().CallBack(Request, Response);
                            break;
                        case CallBackType.asyn:
                            new com.ixvavia.business.CallBack.BooCallBack().CallBackSyn(Request, Response);
                            break;
                    }
                    break;
                case com.ixvavia.common.Enums.PayGateway.G265:
                    new business.CallBack.G265CallBack().CallSyn(Request, Response);
                    break;
                case com.ixvavia.common.Enums.PayGateway.YeYou35:
                    new business.CallBack.YeYou35CallBack().CallSyn(Request, Response);
                    break;
                case com.ixvavia.common.Enums.PayGateway.Alipay:
                    switch (cbt)
                    {
                        case CallBackType.asyn:
                            new business.CallBack.AlipayCallBack().AlipayCallSyn(Request, Response);
                            break;
                        case CallBackType.syn:
                        case CallBackType.all:
                            new business.CallBack.AlipayCallBack().AlipayCall(Request, Response);
                            break;
                    }
                    break;
                case com.ixvavia.common.Enums.PayGateway.Yeepay:
                    new business.CallBack.YeeCallBack().YeepayCall(Request, Response);
                    break;
                  
                case com.ixvavia.common.Enums.PayGateway.Zhifu:
                    switch (cbt)
                    {
                        case CallBackType.asyn:
                            new business.CallBack.ZhiGameCallBack().CallBackSyn(Request, Response);
                            break;
                        case CallBackType.syn:
                            new business.CallBack.ZhiGameCallBack().CallBack(Request, Response);
                            break;
                    }
                    break;
                case com.ixvavia.common.Enums.PayGateway.Chinapay:
                    break;
                case com.ixvavia.common.Enums.PayGateway.Hui:
                    // Both types use the same HuiPayCall, with the flag set to true for syn and
                    // false for asyn.
                    switch (cbt)
                    {
                        case CallBackType.asyn:
                            new HuiPayCallBack().HuiPayCall(Request, Response, false);
                            break;
                        case CallBackType.syn:
                            new HuiPayCallBack().HuiPayCall(Request, Response, true);
                            break;
                    }
                    break;
                case com.ixvavia.common.Enums.PayGateway.Ship:
                    switch (cbt)
                    {
                        case CallBackType.asyn:
                            new business.CallBack.SENPay().senPayCallSyn(Request, Response);
                            break;
                        case CallBackType.syn:
                            new business.CallBack.SENPay().senPayCall(Request, Response);
                            break;
                    }
                    break;
                case com.ixvavia.common.Enums.PayGateway.ePay:
                    switch (cbt)
                    {
                        case CallBackType.asyn:
                            new business.CallBack.ePay().ePayCallSyn(Request, Response);
                            break;
                        case CallBackType.syn:
                            new business.CallBack.ePay().ePayCall(Request, Response);
                            break;
                    }
                    break;
                case com.ixvavia.common.Enums.PayGateway.XiuXian:
                    new business.CallBack.XiuXian().XiuXianCall(Request, Response);
                    break;
                case com.ixvavia.common.Enums.PayGateway.YeeEpos:
                    new business.CallBack.YeeEposCallBack().YeepayCall(Request, Response);
                    break;

                //wan666
                case com.ixvavia.common.Enums.PayGateway.wan666:
                    // wan666 passes a number rather than a flag: 2 for asyn and 1 for syn.
                    switch (cbt)
                    {
                        case CallBackType.asyn:
                            new business.CallBack.Wan666CallBack().callBack(Request, Response, 2);
                            break;
                        case CallBackType.syn:
                            new business.CallBack.Wan666CallBack().callBack(Request, Response, 1);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Routes by gateway name instead of the enum. Only "wan945" is matched, and the match is
        /// exact and case-sensitive.
        /// </summary>
        public void CallBack2(System.Web.HttpRequest Request, System.Web.HttpResponse Response, string payGateway, CallBackType cbt)
        {
            switch (payGateway)
            {
                case "wan945":
                    new business.CallBack.wan945().CallBack(Request, Response);
                    break;
            }
        }
    }
}
