/*
 * Handles one game's payment notification. It reads the Order and State parameters and loads the
 * matching order. When State is "1", the order is finalized only if it is not already marked paid:
 * PayComplete.OrderComplete runs, the status fields are set and saved, then referral and threshold
 * credits follow. Any other State is stored on the order. An unknown order number is only logged.
 */
using System.Collections.Generic;
using System.Web;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using Com.Alipay;
using tenpayApp;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;

namespace com.ixvavia.business.CallBack
{
    public class game06
    {
        public void CallBack(HttpContext context)
        {
            Log.Debug("game06回调开始");
            Dictionary<string, string> dic = new Dictionary<string, string>();
            ResponseHandler resHandler = new ResponseHandler(context);
            string ordernum = resHandler.getParameter("Order");
            string status = resHandler.getParameter("State");
            OrderManage om = new OrderManage();
            xy_order od = om.GetOrder(ordernum);

            if (od != null)
            {
                // OnPay is set by the success branch below, so a repeated State=1 notice for an
                // order already paid only logs and fills the success map, without crediting again.
                if (status == "1" && od.OnPay == true)
                {
                    Log.Debug("game06:订单已完成，忽略重复通知" + ordernum + ".");
                    dic.Add("pay", "on");
                    dic.Add("orderid", ordernum);
                    dic.Add("msg", "充值成功");
                    dic.Add("isgame", "game");
                }
                else if (status == "1")
                {
                    // OrderComplete receives the order before any of its fields change. The
                    // completed values are written afterwards and persisted by om.Update.
                    new PayComplete().OrderComplete(od);
                    od.PayResults = "已充值";
                    od.OnPay = true;
                    od.PayIp = XY.ClientIp;
                    od.PayTime = XY.NowTime;
                    od.Staus = "已完结";
                    od.GameResults = "已完结";
                    long reuslt = om.Update(od);
                    // Referral credit is recorded only after the order has been saved. The amount
                    // is passed as text along with the game and server ids.
                    new CallBackScore().AddSpread(od.OrderId, od.UserId, od.PayMoney.ToString(),od.gameid,od.serverid);

                    // There are two independent threshold credits. Reaching
                    // mall_spread_people_pay_min passes mall_spread_people_pay_add as
                    // AddExpScore's second argument. Reaching sysexp_spread_people_pay_min passes
                    // sysexp_spread_people_pay_add as its third. A missing or non-numeric minimum
                    // becomes 99999999, and missing add values become 0. Example: with a minimum
                    // of 100 and PayMoney 150, the first call runs.
                    string minValue = app.Setting("mall_spread_people_pay_min");
                    int addmoney = XY.ToInt(app.Setting("mall_spread_people_pay_add"), 0);
                    int addExp = XY.ToInt(app.Setting("sysexp_spread_people_pay_add"), 0);
                    if (od.PayMoney >= XY.ToInt(minValue, 99999999))
                    {
                        new CallBackScore().AddExpScore(od.UserId, addmoney,0);
                    }
                    if (od.PayMoney >= XY.ToInt(app.Setting("sysexp_spread_people_pay_min"), 99999999))
                    {
                        new CallBackScore().AddExpScore(od.UserId, 0,addExp);
                    }
                    Log.Debug("game06:充值成功(到游戏/平台币成功)");
                    dic.Add("pay", "on");
                    dic.Add("orderid", ordernum);
                    dic.Add("msg", "充值成功");
                    dic.Add("isgame", "game");
                    Log.Debug("game06:充值成功，游戏方反馈status=" + status + "。已完成订单更新。" + reuslt);
                }
                else
                {
                    Log.Debug("game06:充值失败，游戏方反馈status=" + status + ".");
                    // The raw State text goes into GameResults and OnPay stays false. A later
                    // State=1 notice for the same order can therefore still complete it.
                    od.GameResults = status;
                    om.Update(od);
                    dic.Add("pay", "off");
                    dic.Add("msg", "充值失败");
                    dic.Add("isgame", "game");
                    dic.Add("orderid", ordernum);
                }
            }
            else
            {
                Log.Debug("game06:充值失败，订单号不存在" + ordernum + ".");
                dic.Add("pay", "off");
                dic.Add("msg", "充值失败");
                dic.Add("isgame", "game");
                dic.Add("orderid", ordernum);
            }
        }
    }
}
