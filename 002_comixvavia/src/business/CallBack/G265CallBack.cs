/*
 * Handles the 265G payment callback. It reads the order id (oid) and status, then loads the order;
 * an unknown id gets the plain text 2. On status 1 it finishes the order once: it runs order
 * completion, saves the paid state, and grants commission, experience score and an external pay
 * notification before writing a success result. A repeated success for an order that is already
 * finished only re-sends the success result. Any other status is stored in GameResults and
 * reported as a failure.
 */
using com.ixvavia.business.CPS;
using com.ixvavia.engine;
using System.Collections.Generic;
using System.Web;

namespace com.ixvavia.business.CallBack
{
    class G265CallBack
    {
        internal void CallSyn(HttpRequest Request, HttpResponse Response)

        {
            
            Dictionary<string, string> re = new Dictionary<string, string>();
            Log.Info("265G:"+Request.QueryString);
            var Params = Request.Params;
            string orderid = Params["oid"];
            string status = Params["status"];
            View.Order.OrderManage fOrder = new View.Order.OrderManage();
            model.xy_order order = fOrder.GetOrder(orderid);
            if (order == null)
            {
                Response.Write("2");
            }
            else
            {
                if (status == "1")
                {
                    Log.Info("265G:status:"+status);
                    Log.Info("265G:订单号:" + orderid);
                    // Checking the finished state first makes repeated notifications idempotent,
                    // so the rewards below are not granted twice.
                    if (order.Staus == "已完结")
                    {

                        re.Add("pay", "on");
                        re.Add("msg", "充值成功");
                        re.Add("isgame", "game");
                        re.Add("orderid", orderid);
                        CallBackHelp.ShowResults(Response, re);
                        return;

                    }
                    // OrderComplete is called before the order is marked finished and saved.
                    new PayComplete().OrderComplete(order);
                    order.PayResults = "已充值";
                    order.OnPay = true;
                    order.PayIp = XY.ClientIp;
                    order.PayTime = XY.NowTime;
                    order.Staus = "已完结";
                    order.GameResults = "已完结";
                    // The order is saved before commission and score are added, so a later failure
                    // leaves it finished.
                    fOrder.Update(order);
                    new CallBackScore().AddSpread(orderid, order.UserId, order.PayMoney.ToString()
                        , order.gameid, order.serverid);
                    new CallBackScore().AddExpScore(order.UserId, order.PayMoney, order.PayMoney);
                    // The account name is fetched by the order's UserId, so that user must exist.
                    com.ixvavia.business.Control.torretix_dd_calvanor_com.Pay(order.UserId,
                        new com.ixvavia.business.View.Account.User().GetUserByAccount(order.UserId).Account, order.PayMoney);
                    re.Add("pay", "on");
                    re.Add("msg", "充值成功");
                    re.Add("isgame", "game");
                    re.Add("orderid", orderid);
                    CallBackHelp.ShowResults(Response, re);
                }
                else
                {
                    // The raw status value is kept in GameResults, while Staus is left unchanged.
                    order.GameResults = status;
                    fOrder.Update(order);
                    re.Add("pay", "off");
                    re.Add("msg", "充值失败");
                    re.Add("isgame", "game");
                    re.Add("orderid", orderid);
                    CallBackHelp.ShowResults(Response, re);
                }
            }
        }

    }
}
