/*
 * Handles payment notifications for a card-payment interface configured through the pay_51wx
 * settings. When isSyn is true, it builds two chained MD5 signatures from the merchant code, the
 * posted fields and the secret key, and compares the second with the posted resign. On a match it
 * credits the order as platform currency for "SON" ids, or as a game order otherwise. Calls with
 * isSyn false are redirected to the site root. Wherever built strings are logged, the key is
 * masked as "***".
 */
using System;
using System.Collections.Specialized;
using System.Web;
using com.ixvavia.business.View.Order;

namespace com.ixvavia.business.CallBack
{
    public class zhifuka_51_back
    {
        public void CallBack(HttpContext context,bool isSyn)
        {
            //customerid我司分配的给MERCHANT_CODE，sd51no我司流水号，sdcustomno客户流水号，ordermoney面值，cardno卡号,mark订单备注，state 接口返回状态值

            //MD5 ( customerid={$1}&sd51no={$2}&sdcustomno={$3}&mark={$4}&key={$8} ) -->    SIGN

            //接收参数
            Log.Info("51wx:全部参数:" + context.Request.Params);
            if (isSyn)
            {
                Log.Info("51wx:异步开始:");
                string key = app.Setting("pay_51wx_key");
                // Without a configured key nothing is verified and nothing is written, so the
                // caller receives an empty reply.
                if (string.IsNullOrEmpty(key))
                {
                    Log.Info("支付:参数未设置");
                    return;
                }
                NameValueCollection nv = context.Request.Params;
                string state = nv["state"];
                string MERCHANT_CODE = app.Setting("pay_51wx_tid");
                string sd51no = nv["sd51no"];
                string sdcustomno = nv["sdcustomno"];
                string ordermoney = nv["ordermoney"];
                string cardno = nv["cardno"];
                string mark = nv["mark"];
                string sign = nv["sign"];
                string resign = nv["resign"];
                string des= nv["des"];

                //验证加密规则
                string my_md5 = "customerid=" + MERCHANT_CODE + "&sd51no=" + sd51no + "&sdcustomno=" + sdcustomno + "&mark=" + mark + "&key=" + key;
                Log.Info("51wx:异步md5:" + my_md5.Replace(key, "***"));
                // The first digest covers customerid, sd51no, sdcustomno and mark, followed by the
                // key, joined as the format comment above shows.
                string my_sign = XY.MD5(my_md5);
                Log.Info("51wx:异步my_sign:" + my_sign);
                // The second digest chains the first: the first digest's upper-case hex is
                // prefixed with "sign=" and followed by customerid, ordermoney, sd51no, state and
                // key. This makes state and ordermoney covered here only.
                string my_resign = XY.MD5("sign=" + my_sign.ToUpper() + string.Format("&customerid={0}&ordermoney={1}&sd51no={2}&state={3}&key={4}", MERCHANT_CODE, ordermoney, sd51no, state, key));
                Log.Info("51wx:异步my_resign:" + my_resign.Replace(key, "***"));

                // Both sides are upper-cased, so the case of the posted resign does not matter.
                if (my_resign.ToUpper() == resign.ToUpper())
                {
                    Log.Info("51wx:验证成功");
                    OrderManage om = new OrderManage();
                    string msg = "";
                    if (sdcustomno.StartsWith("SON"))//平台币
                    {
                        model.xy_stationOrder sOrder = om.Get_S_Order(sdcustomno.Substring(3));
                        msg = new StationCurrency().PayStation(om, sOrder, context.Request, context.Response);
                        Log.Info("alipay:平台币充值到系统:" + msg);
                    }
                    else//游戏币
                    {
                        model.xy_order o = om.GetOrder(sdcustomno);
                        msg = new PayGame().GamePay(om, o, context.Request, context.Response);

                    }
                    // On "200" the reply is the literal "<result>1</result>"; any other helper
                    // result is written back as it stands.
                    if (msg == "200")
                    {
                        Log.Info("51wx:充值完成,输出<result>1</result>");
                        context.Response.Write("<result>1</result>");
                    }
                    else
                    {
                        Log.Info("51wx:充值失败,输出" + msg);
                        context.Response.Write(msg);
                    }
                }
                else
                {
                    Log.Info(string.Format("51wx:加密结果不正确,my_resign:{0} resign:{1}", my_resign.Replace(key, "***"), resign));
                    context.Response.Write("加密结果不正确");
                }
            }
            else
            {
                // Calls with isSyn false get no processing and are sent to "/".
                context.Response.Redirect("/");
            }
        }
    }
}
