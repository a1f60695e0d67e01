/*
 * Processes a payment notice whose fields are read through tenpayApp.ResponseHandler. A state of
 * "1" with a configured WuYi_Key leads to two MD5 checks, sign and resign. When both match, an
 * order number starting with SON is settled as a platform-currency order through
 * StationCurrency.PayStation, and any other as a game order through PayGame.GamePay. Apart from
 * the missing-key case, every path writes <result>1</result> and ends the response; only the log
 * shows which branch was taken.
 */
using com.ixvavia.business.View.Account;
using com.ixvavia.games;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.business.View.Order;

namespace com.ixvavia.business.CallBack
{
    public class wuyi_callback
    {
        public void CallBack(HttpContext context)
        {
                    Log.Debug("51支付异步回调通知开始");
                    Dictionary<string, string> reDic = new Dictionary<string, string>();

                    tenpayApp.ResponseHandler resHandler = new tenpayApp.ResponseHandler(context);

                    string customerid = resHandler.getParameter("customerid");
                    string sd51no = resHandler.getParameter("sd51no");
                    string sdcustomno = resHandler.getParameter("sdcustomno");
                    string state = resHandler.getParameter("state");
                    string des = resHandler.getParameter("des");
                    string money = resHandler.getParameter("ordermoney");
                    string cardno = resHandler.getParameter("cardno");
                    string mark = resHandler.getParameter("mark");
                    string sign = resHandler.getParameter("sign");
                    string resign = resHandler.getParameter("resign");

                    OrderManage order = new OrderManage();

                     

                    // Any state other than "1" is logged with des and acknowledged without
                    // touching an order.
                    if (state == "1")
                    {
                        Log.Debug("第三方返回付款成功！付款状态为：)" + state);
                        string key = app.Setting("WuYi_Key");
                        // A null or empty key stops processing with a failure page instead of
                        // hashing without a secret; this early return also skips Response.End.
                        if (string.IsNullOrEmpty(key))
                        {
                            Log.Info("支付:参数未设置");
                            reDic.Add("pay", "off");
                            reDic.Add("msg", "支付失败");
                            reDic.Add("orderid", "");
                            reDic.Add("isgame", "");
                            CallBackHelp.ShowResults(context.Response, reDic);
                            return;
                        }
                        // sign covers customerid, sd51no, sdcustomno and mark, while resign chains
                        // the received sign with customerid, ordermoney, sd51no and state. Each
                        // string is name=value pairs joined by & with key last, so the field order
                        // must match the sender's exactly.
                        string localsign = XY.MD5("customerid=" + customerid + "&sd51no=" + sd51no + "&sdcustomno=" + sdcustomno + "&mark=" + mark + "&key=" + key);
                        string localresign = XY.MD5("sign=" + sign + "&customerid=" + customerid + "&ordermoney=" + money + "&sd51no=" + sd51no + "&state=" + state + "&key=" + key);

                        // Both hashes are compared after upper-casing, so hex letter case does not
                        // matter, and both must match before any order is settled.
                        if (sign.ToUpper() == localsign.ToUpper() && resign.ToUpper() == localresign.ToUpper())
                        {
                            Log.Debug("验证成功：sign)" + sign + ",sign1=" + localsign + ",resign=" + resign + ",resign1=" + localresign);

                            string r = "";
                            // SON marks a platform-currency order, whose stored id is the text
                            // after the first three characters; for example, SON12345 looks up
                            // 12345.
                            if (sdcustomno.StartsWith("SON"))
                            {
                                //平台币充值订单
                                xy_stationOrder v_sorder2 = order.Get_S_Order(sdcustomno.Substring(3));
                                r = new StationCurrency().PayStation(order, v_sorder2, context.Request, context.Response);
                            }
                            else
                            {
                                xy_order v_order2 = order.GetOrder(sdcustomno);
                                r = new PayGame().GamePay(order, v_order2, context.Request, context.Response);
                            }

                            // Both outcomes write the same acknowledgement; only the success log
                            // line depends on r being "200".
                            if (r == "200")
                            {
                                Log.Debug("51支付:充值成功(到游戏/平台币成功,以更新订单状态。)");
                                context.Response.Write("<result>1</result>");
                            }
                            else
                            {
                                context.Response.Write("<result>1</result>");
                            }
                        }
                        else
                        {
                            Log.Debug("51支付:验证失败，sign=" + sign + ",sign1=" + localsign + ",resign=" + resign + ",resign1=" + localresign);
                            context.Response.Write("<result>1</result>");
                        }
                    }
                    else
                    {
                        Log.Debug("51支付:充值失败，反馈state=" + state + "," + des);
                        context.Response.Write("<result>1</result>");
                    }

                    // Response.End stops the response after the acknowledgement, so nothing more
                    // is appended to the body; in classic ASP.NET it does this by aborting the
                    // thread.
                    context.Response.End();
                }

        }
    }
